// Stand-in for the script runtime ProduireCore, a whole language engine that can't be had here. It
// does not interpret the scripts: ScriptEngine.Run reports what the launcher handed it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using Produire.Parser;
using Produire.TypeModel;

namespace Produire
{
	public class ScriptEngine
	{
		public string[] ApplicationArguments;

		// The runtime's designer hook: nothing to stand in for here.
		public void SetDreamer() {}

		public void Run(SourceUnit src, PluginManager pm)
		{
			Console.WriteLine(src.Name);
			foreach (var script in src.Scripts)
				Console.WriteLine("script {0}: {1} lines", script.Key, script.Value.TrimEnd('\n').Split('\n').Length);
			foreach (var plugin in pm.Plugins)
				Console.WriteLine("plug-in {0}: {1}", plugin.Key, plugin.Value.GetName().Name);
			foreach (var argument in ApplicationArguments)
				Console.WriteLine("argument: {0}", argument);
		}
	}
}

namespace Produire.Parser
{
	public class SourceUnit
	{
		public string Name;
		public Dictionary<string, string> Scripts = new Dictionary<string, string>();

		// Reads each script from the program's resource set in the given assembly.
		public static SourceUnit Load(Assembly assembly, string name, string[] files)
		{
			var src = new SourceUnit { Name = name };
			var rm = new ResourceManager(name + ".PApplication", assembly);
			foreach (var file in files) src.Scripts[file] = rm.GetString(file);
			return src;
		}
	}
}

namespace Produire.TypeModel
{
	public class PluginManager
	{
		public Dictionary<string, Assembly> Plugins = new Dictionary<string, Assembly>();

		// Later assemblies resolve from the dictionary the launcher filled from its resources.
		public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> list)
		{
			AppDomain.CurrentDomain.AssemblyResolve += (s, args) => {
				Assembly a;
				list.TryGetValue(args.Name, out a);
				return a;
			};
			return list;
		}

		// The runtime's built-in library: nothing to stand in for here.
		public static void LoadBaseLibrary() {}

		public void LoadAsStandard(Assembly assembly, string fileName)
		{
			Plugins[fileName] = assembly;
		}
	}
}
