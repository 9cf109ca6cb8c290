// Stand-in for the player's COM type library, which needs the Windows player itself: with no COM
// here, iTunesApp reads the stand-in player's state from iTunes.state in the temp folder, a state
// word on the first line, then the current track's name, album, artist and genre.
using System.IO;
using System.Runtime.InteropServices;

namespace iTunesLib
{
	public enum ITPlayerState { ITPlayerStateStopped, ITPlayerStatePlaying }

	public interface IITTrack
	{
		string Name { get; }
		string Album { get; }
		string Artist { get; }
		string Genre { get; }
	}

	public class iTunesApp
	{
		string[] state = new string[0];

		public iTunesApp()
		{
			var file = Path.Combine(Path.GetTempPath(), "iTunes.state");
			if (File.Exists(file)) state = File.ReadAllLines(file);
		}

		public ITPlayerState PlayerState {
			get {
				return state.Length > 0 && state[0] == "playing"
					? ITPlayerState.ITPlayerStatePlaying : ITPlayerState.ITPlayerStateStopped;
			}
		}

		// No track lines after the state word: the player has no current track. A player busy with
		// a dialog (state word busy) rejects the call, as the real one does over COM.
		public IITTrack CurrentTrack {
			get {
				if (state.Length > 0 && state[0] == "busy") throw new COMException("The player is busy.");
				return state.Length < 5 ? null : new Track { Name = state[1], Album = state[2], Artist = state[3], Genre = state[4] };
			}
		}

		class Track : IITTrack
		{
			public string Name { get; set; }
			public string Album { get; set; }
			public string Artist { get; set; }
			public string Genre { get; set; }
		}
	}
}
