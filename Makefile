# Builds the launcher (Launcher/) and the player-info helper (iTunesInfo/) into bin/ on Mono; the
# launcher's stand-in runtime and the stand-in player go to build/.
MCS = mcs -nologo
PLUGINS = $(foreach p,Crypto File SystemInfo Web WinControl Network,build/Produire.$(p).dll)

all: bin/Launcher.exe bin/iTunesInfo.exe build/iTunes.exe

test: all
	xvfb-run -a bash tests/run

clean:
	rm -rf bin build

bin build:
	mkdir -p $@

bin/iTunesLib.dll: stubs/iTunesLib/iTunesLib.cs | bin
	$(MCS) -t:library -out:$@ $<

bin/iTunesInfo.exe: iTunesInfo/src/AppMain.cs bin/iTunesLib.dll
	$(MCS) -r:System.Windows.Forms -r:bin/iTunesLib.dll -out:$@ $<

# The stand-in player: a plain native program under the player's file name.
build/iTunes.exe: | build
	cp /bin/sleep $@

build/ProduireCore.dll: stubs/Produire/ProduireCore.cs | build
	$(MCS) -t:library -out:$@ $<

build/Produire.%.dll: stubs/Produire/Plugin.cs | build
	$(MCS) -t:library -d:$* -out:$@ $<

build/utopiat%.dll: stubs/Produire/Plugin.cs | build
	$(MCS) -t:library -out:$@ $<

build/PApplication.resources: Launcher/src/PApplication.resx build/ProduireCore.dll build/utopiatHost.dll build/utopiatControl.dll $(PLUGINS)
	cd Launcher/src && resgen PApplication.resx ../../$@

bin/Launcher.exe: Launcher/src/MainClass.cs build/PApplication.resources | bin
	$(MCS) -r:System.Windows.Forms -r:build/ProduireCore.dll $(PLUGINS:%=-r:%) \
		-resource:build/PApplication.resources,"Now Listening.PApplication.resources" -out:$@ $<

.PHONY: all test clean
