/*
 * Reports the state of iTunes on standard output for a calling program. Main runs only when the
 * first argument is "norrivia". It then builds an iTunesInfoCls, whose constructor calls Refresh
 * once to fill its public fields. Refresh checks the process list for itunes.exe before attaching
 * through COM to read the current track and player state. Main prints six lines in a fixed order:
 * run status, play status, then name, album, artist and genre.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices; 	// Marshal
using iTunesLib;

//アプリケーション
internal class AppMain 
{
	/// <summary>
	/// アプリケーションのメイン エントリ ポイントです。
	/// </summary>
	[STAThread]
	public static void Main(string[] args)
	{
		bool CommandLineIsOK = false;

		//コマンドラインチェック
		if (args.Length >= 1)
			if (args[0] == "norrivia") CommandLineIsOK = true;
		// A missing or wrong first argument ends the process with exit code -1 after showing an
		// error box.
		if (CommandLineIsOK == false) {
			//コマンドラインがおかしい場合
			System.Console.WriteLine("This program is call by norrivia's application only");
			MessageBox.Show("コマンドラインが正しくありません。","evderel.iTunesInfo",MessageBoxButtons.OK,MessageBoxIcon.Hand);
			Environment.Exit(-1);
		}

		//著作表示
		System.Console.WriteLine("norrivia");
		System.Console.WriteLine("iTunes Information Getter Module");
		System.Console.WriteLine("");

		//メイン部分
		iTunesInfoCls iTunesInfo = new iTunesInfoCls();
		string[] sInfo = new string[10];
		// Slots 1 to 6 are printed; pre-setting them to empty makes unknown values come out as
		// blank lines, so the caller always reads six lines.
		sInfo[1] = "";
		sInfo[2] = "";
		sInfo[3] = "";
		sInfo[4] = "";
		sInfo[5] = "";
		sInfo[6] = "";
		if (iTunesInfo.Running) {
			sInfo[1] = "Running";
			if (iTunesInfo.Playing) {
				sInfo[2] = "Playing";
				sInfo[3] = iTunesInfo.TrackName;
				sInfo[4] = iTunesInfo.TrackAlbum;
				sInfo[5] = iTunesInfo.TrackArtist;
				sInfo[6] = iTunesInfo.TrackGenre;
				// Playing only means a current track was read; any player state other than playing
				// turns the status into "Pausing".
				if (iTunesInfo.Pausing) sInfo[2] = "Pausing";
			} else {
				sInfo[2] = "Stopped";
			}
		} else {
			sInfo[1] = "Not Running";
		}

		System.Console.WriteLine( sInfo[1] );
		System.Console.WriteLine( sInfo[2] );
		System.Console.WriteLine( sInfo[3] );
		System.Console.WriteLine( sInfo[4] );
		System.Console.WriteLine( sInfo[5] );
		System.Console.WriteLine( sInfo[6] );
		Environment.Exit(0);
	}
}

// iTunes情報をまとめたクラス
class iTunesInfoCls
{
	public bool Running;
	public bool Playing;
	public bool Pausing;
	public string TrackName;
	public string TrackAlbum;
	public string TrackArtist;
	public string TrackGenre;

	public iTunesInfoCls()
	{
		Refresh();
	}


	public void Refresh()
	{
		if (iTunesRunningNow()) {
			//iTunesが起動している場合
			Running = true;
			// Any exception while attaching to iTunes or reading the track lands in the catch and
			// is reported as not playing with empty track fields.
			try {
				iTunesLib.iTunesApp itunes	// itunes の親インスタンス
					= new iTunesLib.iTunesApp();    // モジュールをロード
				iTunesLib.IITTrack track =		// C# の変数は参照型なので、
					itunes.CurrentTrack;		//  win32 版より簡潔に記述できる。

				// 情報をアサイン
				TrackName = track.Name;
				TrackAlbum = track.Album;
				TrackArtist = track.Artist;
				TrackGenre = track.Genre;
				// Only the playing state clears Pausing; every other state counts as paused.
				if (itunes.PlayerState == 
					iTunesLib.ITPlayerState.ITPlayerStatePlaying) {
					Pausing = false;		//演奏中
				} else {
					Pausing = true;
				}
				Playing = true;
			} catch {
				Playing = false;
				Pausing = true;
				TrackName = "";
				TrackAlbum = "";
				TrackArtist = "";
				TrackGenre = "";
			}

		} else {
			//iTunesが停止している場合
			Running = false;
			Playing = false;
			Pausing = true;
			TrackName = "";
			TrackAlbum = "";
			TrackArtist = "";
			TrackGenre = "";
		}
	}

	// iTunesが起動しているかチェック
	private bool iTunesRunningNow()
	{
		string	iTunesProcessName = "itunes.exe";
		ArrayList iTunesProcess = new ArrayList();

		//プロセスチェック
		Process[] allProcesses = Process.GetProcesses();
		for (int i = 0; i < allProcesses.Length; i++){

			Process p = allProcesses[i];
			string fileName = ""; 

			//プロセス名
			try {
				// Reading MainModule throws Win32Exception for processes we cannot open (system or
				// other users' processes), and InvalidOperationException for one that has exited
				// since the list was taken; those get an empty name and are skipped.
				fileName = p.MainModule.FileName; 
			} catch (System.ComponentModel.Win32Exception){
				fileName = ""; 
			} catch (InvalidOperationException){
				fileName = ""; 
			}
			if(0 < fileName.Length ){
				fileName = Path.GetFileName(fileName);
				// The name is lower-cased first, so "iTunes.exe" also matches.
				if(iTunesProcessName.Equals(fileName.ToLower())){
					iTunesProcess.Add(p);
				}
			}
		}

		// Only whether a match was found is used; the collected processes are not returned.
		if(0 < iTunesProcess.Count){
			return true;
		} else {
			return false;
		}
	}


}
