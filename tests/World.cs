// Starts the game as the example starts it, in an assembly load context of its own, so each test gets a fresh game
// (the game keeps static state) and its own save folder.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

public sealed class World : IDisposable
{
    private readonly Context context = new Context();
    private readonly Type program;
    public readonly string SaveFolder;

    public World(string saveFolder = null)
    {
        // The "N" format gives 32 hex digits with no dashes, so each world gets a folder of its
        // own. A restart passes the earlier world's folder back in.
        SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "fencing-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveFolder);
        // Loading through the context routes Example, Game and Stubs to fresh copies, which gives
        // fresh static state.
        program = context.LoadFromAssemblyName(new AssemblyName("Example")).GetType("Program");
        program.GetMethod("Start").Invoke(null, new object[] { SaveFolder });
    }

    // Boots to the main menu, then leaves the newbie guide behind, as a player past it would.
    public static World PastTheGuide()
    {
        World world = new World();
        world.Do("wait 8");
        world.Static("PlayerPrefsManager", "set_NewbieGuide_1", false);
        world.Static("PlayerPrefsManager", "set_NewbieGuide_2", false);
        return world;
    }

    // The object at the path is active: its line ends, or goes on with its label or sprite.
    public bool Shown(string path)
    {
        string shown = Do("show " + path);
        // The path must start a line and be followed by a newline or a space. This keeps it from
        // matching inside a longer path that shares its start.
        return shown.Contains("\n" + path + "\n") || shown.Contains("\n" + path + " ");
    }

    // Runs the example's commands, one a line, and gives what they print.
    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
            output += (string)program.GetMethod("Execute").Invoke(null, new object[] { command });
        return output;
    }

    // The game or engine type of that name.
    public Type Type(string name)
    {
        // Game is searched first, so a game type wins over a stub with the same name.
        foreach (string assembly in new[] { "Game", "Stubs" })
        {
            Type t = context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name);
            if (t != null)
                return t;
        }
        throw new ArgumentException("no type " + name);
    }

    // A static member of a game or engine type, for a test's own call or check; a field given one value is set to it.
    public object Static(string type, string member, params object[] args)
    {
        Type t = Type(type);
        PropertyInfo p = t.GetProperty(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        // A property is only read when no arguments are given. Setters are reached by calling them
        // as methods, such as "set_NewbieGuide_1".
        if (p != null && args.Length == 0)
            return p.GetValue(null);
        FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        if (f != null)
        {
            if (args.Length == 1)
                f.SetValue(null, args[0]);
            return f.GetValue(null);
        }
        // Anything that is not a property or a field is called as a static method, with the
        // arguments as given.
        return t.GetMethod(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    public void Dispose()
    {
        // Stop runs while the game's types are still loaded. Unload only happens once nothing
        // references the context.
        program.GetMethod("Stop").Invoke(null, null);
        context.Unload();
    }

    private sealed class Context : AssemblyLoadContext
    {
        /// <summary>
        /// Passing true makes the context collectible. Without it, Unload would throw.
        /// </summary>
        public Context() : base(true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            // Returning null leaves every other assembly, such as the framework and xunit, to the
            // default context, so those are shared between worlds.
            return (name.Name == "Example" || name.Name == "Game" || name.Name == "Stubs") && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }
}
