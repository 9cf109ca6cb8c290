# Builds the launcher (001_part) and the player-info helper (002_part) into bin/ on Mono; the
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

bin/iTunesInfo.exe: 002_part/src/AppMain.cs bin/iTunesLib.dll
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

build/PApplication.resources: 001_part/src/PApplication.resx build/ProduireCore.dll build/utopiatHost.dll build/utopiatControl.dll $(PLUGINS)
	cd 001_part/src && resgen PApplication.resx ../../$@

bin/Launcher.exe: 001_part/src/MainClass.cs build/PApplication.resources | bin
	$(MCS) -r:System.Windows.Forms -r:build/ProduireCore.dll $(PLUGINS:%=-r:%) \
		-resource:build/PApplication.resources,"Now Listening.PApplication.resources" -out:$@ $<

.PHONY: all test clean
