/*
 * Starts a script application whose runtime libraries are embedded as byte arrays in a resource
 * set. The static constructor loads each embedded assembly into a shared dictionary keyed by full
 * name. It also installs a resolve handler that serves assembly requests from that dictionary or
 * from the resources. The static constructor runs before Main, so the dictionary is filled before
 * RunCode registers six libraries as standard plugins and runs two script units from the entry
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Produire;
using Produire.Parser;
using Produire.TypeModel;
using Produire.File;
using Produire.Network;
using Produire.Web;
using Produire.WinControl;
using System.Resources;

internal class MainClass
{
	/// <summary>
	/// Loaded assemblies keyed by full name, shared by the static constructor, Resolve and RunCode;
	/// RunCode replaces it with the result of PluginManager.GetResourceAssemblies.
	/// </summary>
	public static Dictionary<string, Assembly> list;
	static ResourceManager rm;

	/// <summary>
	/// On a miss, tries a resource named exactly as requested and stores the result under its own
	/// full name, then looks up the requested name again; it returns null if the resource is
	/// absent, fails to load (the exception is swallowed), or yields a differently named assembly.
	/// </summary>
	static Assembly Resolve(object s, ResolveEventArgs args)
	{
		var an = args.Name;
		if(!list.ContainsKey(an))
		{
			try
			{
			var a = Assembly.Load((byte[])rm.GetObject(an));
			list[a.FullName] = a;
			}
			catch{}
		}
		Assembly result;
		list.TryGetValue(an, out result);
		return result;
	}

	internal void RunCode(string[] args)
	{
		list = PluginManager.GetResourceAssemblies(list);
		// After this, Resolve no longer serves unresolved names, so every library the script needs
		// must already be in list.
		AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
		
		PluginManager.LoadBaseLibrary ();
		var pm = new PluginManager ();
		// Each indexer lookup throws KeyNotFoundException if list lacks that exact full name.
		pm.LoadAsStandard (list ["Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Produire.Crypto.dll");
		pm.LoadAsStandard (list ["Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Produire.File.dll");
		pm.LoadAsStandard (list ["Produire.SystemInfo, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Produire.SystemInfo.dll");
		pm.LoadAsStandard (list ["Produire.Web, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Produire.Web.dll");
		pm.LoadAsStandard (list ["Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Produire.WinControl.dll");
		pm.LoadAsStandard (list ["Produire.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Produire.Network.dll");




			var entryAssembly = Assembly.GetEntryAssembly ();

			var se = new ScriptEngine ();
			// The command-line arguments are handed to the engine before Run starts the script.
			se.ApplicationArguments = args;
			se.SetDreamer ();
			var src = SourceUnit.Load(entryAssembly, "Now Listening", new string[]{ "Now Listening.rdrx", "Now Listening1.rdrx", });
			se.Run (src, pm);
		
	}

	static MainClass ()
	{
		list = new Dictionary<string, Assembly> ();
		rm = new ResourceManager ("Now Listening.PApplication", typeof (MainClass).Assembly);
		// The handler is attached before the loads below, so it is in place when a loaded assembly
		// first needs another one.
		AppDomain.CurrentDomain.AssemblyResolve += Resolve;
		Assembly ass;

		ass = Assembly.Load ((byte[])rm.GetObject ("utopiatHost"));
		list [ass.FullName] = ass;
		ass = Assembly.Load ((byte[])rm.GetObject ("utopiatControl"));
		list [ass.FullName] = ass;
		ass = Assembly.Load ((byte[])rm.GetObject ("ProduireCore"));
		list [ass.FullName] = ass;
		ass = Assembly.Load ((byte[])rm.GetObject ("Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list [ass.FullName] = ass;
		ass = Assembly.Load ((byte[])rm.GetObject ("Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list [ass.FullName] = ass;
		ass = Assembly.Load ((byte[])rm.GetObject ("Produire.SystemInfo, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list [ass.FullName] = ass;
		ass = Assembly.Load ((byte[])rm.GetObject ("Produire.Web, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
		list [ass.FullName] = ass;
		ass = Assembly.Load ((byte[])rm.GetObject ("Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list [ass.FullName] = ass;
		ass = Assembly.Load ((byte[])rm.GetObject ("Produire.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list [ass.FullName] = ass;
	}

	[STAThread]
	public static void Main(string[] args)
	{
		 // These settings come before RunCode so they are in effect before any window is created.
		 Application.EnableVisualStyles();
         Application.SetCompatibleTextRenderingDefault(false);

		var mc = new MainClass ();
		mc.RunCode (args);
	}
}
