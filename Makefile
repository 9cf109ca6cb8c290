# Builds the player-info helper (002_part) into bin/ on Mono; the stand-in player goes to build/.
MCS = mcs -nologo

all: bin/iTunesInfo.exe build/iTunes.exe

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

.PHONY: all clean
