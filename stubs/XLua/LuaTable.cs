// Stand-in for XLua (Tencent's Lua binding for Unity): LuaTable, a Lua table handed on to NLua.
using System;
using NLua;

namespace XLua
{
    public class LuaTable : IDisposable
    {
        private NLua.LuaTable table;
        private LuaEnv env;

        internal LuaTable(NLua.LuaTable table, LuaEnv env)
        {
            this.table = table;
            this.env = env;
        }

        internal NLua.LuaTable Table
        {
            get { return table; }
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            table[LuaEnv.ToLua(key)] = LuaEnv.ToLua(value);
        }

        public TValue Get<TValue>(string key)
        {
            return Convert<TValue>(table[(object)key]);
        }

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            value = Convert<TValue>(table[LuaEnv.ToLua(key)]);
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            env.SetMetaTable(table, metaTable == null ? null : metaTable.Table);
        }

        public void Dispose()
        {
            if (table != null)
            {
                table.Dispose();
                table = null;
            }
        }

        private TValue Convert<TValue>(object value)
        {
            if (value == null)
            {
                return default(TValue);
            }
            LuaFunction function = value as LuaFunction;
            // A Lua function converts only to Action here. XLua's Get can also map one to other
            // delegate types marked for CSharpCallLua.
            if (function != null && typeof(TValue) == typeof(Action))
            {
                Action action = () => function.Call();
                return (TValue)(object)action;
            }
            value = env.ToCSharp(value);
            if (value is TValue)
            {
                return (TValue)value;
            }
            Type target = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);
            if (target.IsEnum)
            {
                return (TValue)Enum.ToObject(target, value);
            }
            return (TValue)System.Convert.ChangeType(value, target);
        }
    }
}
