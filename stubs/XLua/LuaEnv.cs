// Stand-in for XLua (Tencent's Lua binding for Unity): LuaEnv, a Lua state handed on to NLua.
using System;
using System.Collections.Generic;
using System.Reflection;
using NLua;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        // Small Lua helpers, compiled once: new table, setmetatable, load-with-env, GC step, searcher install.
        private const string HelperChunk =
            "local load, setmetatable, error, collectgarbage = load, setmetatable, error, collectgarbage\n" +
            "return _ENV,\n" +
            "    function() return {} end,\n" +
            "    function(t, mt) setmetatable(t, mt) end,\n" +
            "    function(chunk, name, env)\n" +
            "        local f, err = load(chunk, name, 't', env)\n" +
            "        if not f then error(err, 0) end\n" +
            "        return f()\n" +
            "    end,\n" +
            "    function() collectgarbage('step') end,\n" +
            "    function(find)\n" +
            "        table.insert(package.searchers, 2, function(name)\n" +
            "            local f, path, err = find(name)\n" +
            "            if err then error(\"error loading module '\" .. name .. \"' from file '\" .. path .. \"':\\n\\t\" .. err, 0) end\n" +
            "            if f == nil then return \"no file '\" .. name .. \"' in custom loaders\" end\n" +
            "            return f, path\n" +
            "        end)\n" +
            "    end\n";

        private Lua lua;
        private LuaTable global;
        private LuaFunction newTable;
        private LuaFunction setMetaTable;
        private LuaFunction loadWithEnv;
        private LuaFunction gcStep;
        private List<CustomLoader> loaders = new List<CustomLoader>();

        public LuaEnv()
        {
            lua = new Lua();
            lua.State.Encoding = System.Text.Encoding.UTF8;
            object[] helpers = lua.DoString(HelperChunk, "xlua_helpers");
            global = new LuaTable((NLua.LuaTable)helpers[0], this);
            newTable = (LuaFunction)helpers[1];
            setMetaTable = (LuaFunction)helpers[2];
            loadWithEnv = (LuaFunction)helpers[3];
            gcStep = (LuaFunction)helpers[4];

            // Hand a C# callback to Lua through a temporary global, then install the searcher.
            MethodInfo find = typeof(LuaEnv).GetMethod("FindModule", BindingFlags.NonPublic | BindingFlags.Instance);
            LuaFunction findFunction = lua.RegisterFunction("__xlua_find_module", this, find);
            lua["__xlua_find_module"] = null;
            ((LuaFunction)helpers[5]).Call(findFunction);
        }

        public LuaTable Global
        {
            get { return global; }
        }

        public LuaTable NewTable()
        {
            return new LuaTable((NLua.LuaTable)newTable.Call()[0], this);
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            object[] results;
            if (env == null)
            {
                results = lua.DoString(chunk, chunkName);
            }
            else
            {
                results = loadWithEnv.Call(chunk, chunkName, env.Table);
            }
            if (results == null)
            {
                return new object[0];
            }
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = ToCSharp(results[i]);
            }
            return results;
        }

        public void AddLoader(CustomLoader loader)
        {
            loaders.Add(loader);
        }

        public void Tick()
        {
            gcStep.Call();
        }

        public void Dispose()
        {
            if (lua == null)
            {
                return;
            }
            lua.Dispose();
            lua = null;
        }

        // Called by the searcher in package.searchers: the first loader that returns bytes wins.
        private LuaFunction FindModule(string name, out string path, out string error)
        {
            error = null;
            foreach (CustomLoader loader in loaders)
            {
                string filepath = name;
                byte[] bytes = loader(ref filepath);
                if (bytes != null)
                {
                    path = filepath;
                    try
                    {
                        return lua.LoadString(bytes, filepath);
                    }
                    catch (NLua.Exceptions.LuaScriptException e)
                    {
                        error = e.Message;
                        return null;
                    }
                }
            }
            path = null;
            return null;
        }

        internal void SetMetaTable(NLua.LuaTable table, NLua.LuaTable metaTable)
        {
            setMetaTable.Call(table, metaTable);
        }

        // Lua tables come back as XLua tables; everything else as NLua gives it.
        internal object ToCSharp(object value)
        {
            NLua.LuaTable table = value as NLua.LuaTable;
            if (table != null)
            {
                return new LuaTable(table, this);
            }
            // Lua functions therefore stay NLua LuaFunction objects, where XLua hands back its own
            // XLua.LuaFunction.
            return value;
        }

        // XLua tables go to Lua as the underlying Lua table.
        internal static object ToLua(object value)
        {
            LuaTable table = value as LuaTable;
            if (table != null)
            {
                return table.Table;
            }
            return value;
        }
    }
}
