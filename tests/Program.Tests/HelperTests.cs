/*
 * Tests the static Helper calls once two frames of start-up have registered the Gui and
 * SocketClient entities. These cover named global values and entities, entities created by type or
 * by name and looked up by id, per-entity custom field tables, and typed reads of NetObj
 * properties. Each Game nulls Helper's cached Gui, SocketClient and NetClient, so every test
 * starts from a fresh start-up. Reads of absent or mismatched names never throw here. Value types
 * read as zero or false; strings read as empty or null and object ids as zero or null, depending
 * on the call.
 */
using MyNet;
using Xunit;

/// <summary>
/// Helper's calls over the entity/value core that CanvasMgr makes at the start-up.
/// </summary>
public class HelperTests
{
    [Fact]
    public void GlobalValuesAreFoundAndReadBackByName()
    {
        using Game game = new Game();
        game.Run("frames 2");

        Assert.True(Helper.SetGlobalValue("Height", new Mars(MARSType.MARS_T_INT, 25)));
        Assert.True(Helper.FindGlobalValue("Height"));
        Assert.Equal(MARSType.MARS_T_INT, Helper.GetGlobalValue("Height").GetType());
        Assert.Equal(25, Helper.GetGlobalValue("Height").GetInt());
        // Writing to an existing name replaces its value, type included.
        Helper.SetGlobalValue("Height", new Mars(MARSType.MARS_T_STRING, "top"));
        Assert.Equal("top", Helper.GetGlobalValue("Height").GetUtf8String());

        Assert.False(Helper.FindGlobalValue("Nothing"));
        Assert.Null(Helper.GetGlobalValue("Nothing"));
    }

    [Fact]
    public void EntitiesAreRegisteredByIdAndKeptUnderAName()
    {
        using Game game = new Game();
        game.Run("frames 2");
        Assert.Same(Game.At("Canvas"), Helper.GetGui().GetCanvasMgr());
        // After start-up the socket client reports WORK_NING, and it holds the same NetClient that
        // Helper caches.
        Assert.Equal(WORK_STATE_ENUM.WORK_NING, Helper.GetSocketClient().GetWorkState());
        Assert.Same(Helper.GetSocketClient().GetNetClient(), Helper.GetNetClient());

        IEntity gui = Helper.CreateEntity<Gui>();
        // Creating by name gives the same class as creating by type. Each entity gets its own id,
        // and an unknown name yields null.
        IEntity client = Helper.CreateEntity("SocketClient");
        Assert.IsType<SocketClient>(client);
        Assert.NotEqual(gui.GetID(), client.GetID());
        Assert.Same(gui, Helper.GetEntity(gui.GetID()));
        Assert.Same(client, Helper.GetEntity(client.GetID()));
        Assert.Null(Helper.CreateEntity("NoSuchEntity"));

        Assert.True(Helper.SetGlobalEntity("Other", client));
        Assert.Same(client, Helper.GetGlobalEntity("Other"));
        // Global entities and global values share one namespace. Storing an int under "Other"
        // replaces the entity, so GetGlobalEntity now returns null.
        Helper.SetGlobalValue("Other", new Mars(MARSType.MARS_T_INT, 1));
        Assert.Null(Helper.GetGlobalEntity("Other"));
        Assert.Null(Helper.GetGlobalEntity("Nothing"));
    }

    [Fact]
    public void CustomFieldsReadBackAndAbsentOnesReadAsDefaults()
    {
        using Game game = new Game();
        game.Run("frames 2");
        IEntity obj = Helper.CreateEntity<Gui>();

        // No table yet: the defaults, nothing found, and a remove that counts as done.
        Assert.False(Helper.QueryCustomBool(obj, "b"));
        Assert.Equal(0, Helper.QueryCustomInt(obj, "i"));
        Assert.Equal(string.Empty, Helper.QueryCustomString(obj, "s"));
        Assert.Equal(GAMEID.zero, Helper.QueryCustomObject(obj, "o"));
        // Before any table exists, a bytes read gives null, while a string read gives an empty
        // string.
        Assert.Null(Helper.QueryCustomBytes(obj, "s"));
        Assert.False(Helper.FindCustom(obj, "b"));
        // Removing from an entity with no table reports success. Compare the second remove below,
        // which reports failure.
        Assert.True(Helper.RemoveCustom(obj, "b"));

        IEntity client = Helper.GetSocketClient();
        Assert.True(Helper.SetCustomBool(obj, "b", true));
        Assert.True(Helper.SetCustomInt(obj, "i", -7));
        Assert.True(Helper.SetCustomLong(obj, "l", 1L << 40));
        Assert.True(Helper.SetCustomFloat(obj, "f", 0.25f));
        Assert.True(Helper.SetCustomDouble(obj, "d", 1e100));
        Assert.True(Helper.SetCustomBytes(obj, "bytes", new byte[] { 0xE9, 0xAB, 0x98 }));
        Assert.True(Helper.SetCustomUtf8Str(obj, "s", "Adel"));
        Assert.True(Helper.SetCustomObject(obj, "o", client.GetID()));
        // A null entity is refused with false.
        Assert.False(Helper.SetCustomObject(null, "o", client.GetID()));

        Assert.True(Helper.QueryCustomBool(obj, "b"));
        Assert.Equal(-7, Helper.QueryCustomInt(obj, "i"));
        Assert.Equal(1L << 40, Helper.QueryCustomLong(obj, "l"));
        Assert.Equal(0.25f, Helper.QueryCustomFloat(obj, "f"));
        Assert.Equal(1e100, Helper.QueryCustomDouble(obj, "d"));
        // Stored bytes read back as their UTF-8 string, and a stored string reads back as its
        // UTF-8 bytes.
        Assert.Equal("高", Helper.QueryCustomString(obj, "bytes"));
        Assert.Equal(new byte[] { 0x41, 0x64, 0x65, 0x6C }, Helper.QueryCustomBytes(obj, "s"));
        // The stored id resolves through GetEntity back to the same client.
        Assert.Same(client, Helper.GetEntity(Helper.QueryCustomObject(obj, "o")));

        // Assign writes over; a missing name in a table reads as the default.
        Helper.SetCustomInt(obj, "i", 3);
        Assert.Equal(3, Helper.QueryCustomInt(obj, "i"));
        Assert.Equal(0, Helper.QueryCustomInt(obj, "none"));
        Assert.Equal(string.Empty, Helper.QueryCustomString(obj, "none"));
        Assert.True(Helper.FindCustom(obj, "i"));
        Assert.True(Helper.RemoveCustom(obj, "i"));
        Assert.False(Helper.FindCustom(obj, "i"));
        // Once the name is gone, a repeat remove returns false, and reading it gives the default
        // 0.
        Assert.False(Helper.RemoveCustom(obj, "i"));
        Assert.Equal(0, Helper.QueryCustomInt(obj, "i"));
    }

    [Fact]
    public void NetObjPropertiesReadBackAndAbsentOrOtherTypesReadAsDefaults()
    {
        using Game game = new Game();
        game.Run("frames 2");
        // The Gui's id serves as the value of an object property.
        GAMEID id = Helper.GetGui().GetID();
        NetObj obj = new NetObj();
        obj.SetProp("b", new Mars(MARSType.MARS_T_BOOL, true));
        obj.SetProp("i", new Mars(MARSType.MARS_T_INT, 42));
        obj.SetProp("l", new Mars(MARSType.MARS_T_LONG, (1L << 40) + 5));
        obj.SetProp("f", new Mars(MARSType.MARS_T_FLOAT, 1.5f));
        obj.SetProp("d", new Mars(MARSType.MARS_T_DOUBLE, 2.5));
        obj.SetProp("s", new Mars(MARSType.MARS_T_STRING, "Bernstein"));
        obj.SetProp("o", new Mars(MARSType.MARS_T_OBJECT, id));

        Assert.True(Helper.QueryPropBool(obj, "b"));
        Assert.Equal(42, Helper.QueryPropInt(obj, "i"));
        Assert.Equal((1L << 40) + 5, Helper.QueryPropLong(obj, "l"));
        Assert.Equal(1.5f, Helper.QueryPropFloat(obj, "f"));
        Assert.Equal(2.5, Helper.QueryPropDouble(obj, "d"));
        Assert.Equal("Bernstein", Helper.QueryPropString(obj, "s"));
        Assert.Equal(System.Text.Encoding.UTF8.GetBytes("Bernstein"), Helper.QueryPropBytes(obj, "s"));
        // QueryCustomObject also reads a NetObj's properties, and the id resolves to the Gui.
        Assert.Same(Helper.GetGui(), Helper.GetEntity(Helper.QueryCustomObject(obj, "o")));

        // Absent, or of another type (no conversion): the defaults, null for the reference types.
        Defaults(obj, "x", "x", "x", "x", "x", "x", "x");
        // The second call reads a real property of the wrong type for each query. Bool reads "i"
        // as false, int reads the long "l" as 0, and long reads the int "i" as 0. Float reads the
        // double "d" and double reads the float "f" as 0. String and bytes read "i" as null, and
        // object reads "s" as null.
        Defaults(obj, "i", "l", "i", "d", "f", "i", "s");
    }

    /// <summary>
    /// Each parameter names the property that the matching typed query reads.
    /// </summary>
    static void Defaults(NetObj obj, string b, string i, string l, string f, string d, string s, string o)
    {
        Assert.False(Helper.QueryPropBool(obj, b));
        Assert.Equal(0, Helper.QueryPropInt(obj, i));
        Assert.Equal(0L, Helper.QueryPropLong(obj, l));
        Assert.Equal(0f, Helper.QueryPropFloat(obj, f));
        Assert.Equal(0.0, Helper.QueryPropDouble(obj, d));
        Assert.Null(Helper.QueryPropString(obj, s));
        Assert.Null(Helper.QueryPropBytes(obj, s));
        Assert.Null(Helper.QueryCustomObject(obj, o));
    }
}
