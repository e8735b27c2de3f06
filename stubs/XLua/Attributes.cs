// Stand-in for XLua (Tencent's Lua binding for Unity): the code-generation attributes, which mark code and do nothing here.
using System;

namespace XLua
{
    public enum HotfixFlag
    {
        Stateless,
        IgnoreProperty,
        IgnoreNotPublic,
        Inline,
        IntKey
    }

    public enum GenFlag
    {
        No,
        GCOptimize
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class HotfixAttribute : Attribute
    {
        public HotfixAttribute()
        {
        }

        public HotfixAttribute(HotfixFlag flag)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute()
        {
        }

        public LuaCallCSharpAttribute(GenFlag flag)
        {
        }
    }
}
