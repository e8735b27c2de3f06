/*
 * Drives LuaMonobehaviour through its Lua lifecycle hooks, and checks LuaApplication's require,
 * prefab creation and resource loading. Scripts are published as bundles and the Lua environment
 * is started by a StartLua component. A `target` GameObject is injected into each script so that
 * each hook's effect shows in the target's name.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LuaTests : GameTest
{
    /// <summary>
    /// Each hook writes to the injected target. update counts frames in a script-local variable and
    /// doubles the count through the required util module.
    /// </summary>
    const string Hooks =
        "local util = require('util')\n" +
        "function awake() target.name = greeting .. ' awake' end\n" +
        "function start() self.LuaName = 'started' end\n" +
        "function update() frames = (frames or 0) + 1; target.name = 'frames ' .. util.twice(frames) end\n" +
        "function ondisable() target.name = 'disabled' end\n" +
        "function ondestroy() target.name = target.name .. ' destroyed' end\n";

    /// <summary>A LuaMonobehaviour set up as the inspector leaves it, then woken.</summary>
    static LuaMonobehaviour Script(string name, GameObject target)
    {
        // The object stays inactive while luaScript and injections are set. Awake therefore runs
        // only on SetActive(true), with both already in place.
        GameObject go = new GameObject("Script");
        go.SetActive(false);
        LuaMonobehaviour script = go.AddComponent<LuaMonobehaviour>();
        script.luaScript = new TextAsset("") { name = name };
        script.injections = new[] { new GameObejectList { name = "target", value = target } };
        go.SetActive(true);
        return script;
    }

    [Fact]
    public void ScriptsRunInTheirOwnEnvironmentThroughTheirHooks()
    {
        AssetTests.Publish(("hooks", "lua/hooks.lua", Hooks));
        Host.Register("Lua/util.lua", new TextAsset("return { twice = function(x) return x * 2 end }"));
        new GameObject("Lua").AddComponent<StartLua>();
        LuaApplication.LuaEnv.DoString("greeting = 'hi'");
        GameObject target = new GameObject("Target");

        LuaMonobehaviour script = Script("hooks", target);
        Assert.Equal("hi awake", target.name);
        // One step runs start and then update. frames becomes 1 and util.twice makes the name
        // "frames 2"; the next step gives "frames 4".
        Host.Step();
        Assert.Equal("started", script.LuaName);
        Assert.Equal("frames 2", target.name);
        Host.Step();
        Assert.Equal("frames 4", target.name);
        // frames lives in the script's own environment, so the global table has no such entry.
        Assert.Null(LuaApplication.LuaEnv.Global.Get<object>("frames"));

        script.gameObject.SetActive(false);
        Assert.Equal("disabled", target.name);
        // The destroy hook appends to the "disabled" name that ondisable set, so the hooks run in
        // that order.
        Object.Destroy(script.gameObject);
        Host.Step();
        Assert.Equal("disabled destroyed", target.name);
        AssertNoErrors();
    }

    [Fact]
    public void ScriptsWithoutHooksRequiredScriptsAndObjectsMadeForLua()
    {
        string bundle = Path.Combine(Application.persistentDataPath, "item.bundle");
        AssetTests.Publish(("bare", "lua/bare.lua", "made = self:CreateGameObject('Prefab/Item', target.transform)"),
            ("count", "lua/count.lua", "count = (count or 0) + 1"), ("Prefab/Item", "item.bundle", "Prefab/Item"));
        GameObject prefab = Host.Prefab("Prefab/Item");
        GameObject target = new GameObject("Target");
        target.transform.localPosition = new Vector3(10, 0, 0);

        LuaMonobehaviour script = Script("bare", target);
        // The bare script has no hooks; its top-level code instantiates the item under target. The
        // clone's local position is (-10,0,0), the opposite of the parent's x offset of 10.
        Host.Run(1.5f);
        GameObject made = target.transform.Find("Item(Clone)").gameObject;
        Assert.Equal(new Vector3(-10, 0, 0), made.transform.localPosition);
        // The overload that takes a position treats it as local to the given parent.
        made = script.CreateGameObject("Prefab/Item", target.transform, new Vector3(1, 2, 0));
        Assert.Equal(new Vector3(1, 2, 0), made.transform.localPosition);
        Assert.Equal(target.transform, made.transform.parent);
        Object.Destroy(script.gameObject);
        Host.Step();

        // Requiring count twice runs count.lua twice, so count ends at 2.
        LuaApplication.Instance.Require("count");
        LuaApplication.Instance.Require("count");
        Assert.Equal(2, LuaApplication.LuaEnv.Global.Get<int>("count"));

        // After LoadResource and one step, GetGameObject returns the very prefab registered with
        // the host.
        LuaApplication.Instance.LoadResource("Prefab/Item", bundle);
        Host.Step();
        Assert.Same(prefab, LuaApplication.GetGameObject("Prefab/Item"));
        AssertNoErrors();
    }
}
