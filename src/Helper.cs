/*
 * Static facade over the global core object reached through CanvasMgr.g_pCore. It reads and writes
 * named global values, turns named globals into entities, creates and looks up entities, and reads
 * and writes typed fields on NetObj and IEntity objects. Globals that hold entities store only the
 * entity ID with the object type tag, and GetGlobalEntity resolves that ID back through the core
 * at lookup time. Gui, SocketClient and NetClient are fetched through those globals and then
 * cached in static fields, and NetClient is only reachable once SocketClient is. The typed getters
 * return a default value when the table or field is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using MyNet;

/// <summary>
/// 帮助类，使用方便逻辑部分引用程序调用
/// </summary>
public class Helper
{
	
	/// <summary>
	/// Cached clients. Each is filled on the first call that finds it and then returned as is;
	/// nothing in this class resets them.
	/// </summary>
	static NetClient s_NetClient;
	static SocketClient s_SocketClient;
	/// <summary>
	/// Gui缓冲变量
	/// </summary>
	static Gui s_Gui = null;
	
	/// <summary>
	/// 获取Gui实体
	/// </summary>
	public static Gui GetGui()
	{
		// A null lookup result is not cached, so every call repeats the lookup until the "Gui"
		// global exists and holds an entity.
		if( s_Gui == null )
		{
			// The explicit cast throws an InvalidCastException if the global names an entity of
			// another type; a null result passes through the cast unchanged.
			s_Gui = (Gui)GetGlobalEntity("Gui");
		}
		
		return s_Gui;
	}
	
	/// <summary>
	/// 获取Socket客户端
	/// </summary>
	public static SocketClient GetSocketClient()
	{
		// Same lazy pattern as GetGui, keyed by the "SocketClient" global.
		if( s_SocketClient == null )
		{
			s_SocketClient = (SocketClient)GetGlobalEntity("SocketClient");
		}
		
		return s_SocketClient;
	}
	
	/// <summary>
	/// 获取网络客户端
	/// </summary>
	public static NetClient GetNetClient()
	{
		if( s_NetClient == null )
		{
			// NetClient has no global of its own and comes from the socket client, so it stays
			// null while GetSocketClient returns null. The second GetSocketClient call hits the
			// cache filled by the first.
			if( GetSocketClient() !=  null )
			{
				s_NetClient = GetSocketClient().GetNetClient();
			}
		}
		
		return s_NetClient;
	}

    /// <summary>
	/// 设置全局变量
	/// </summary>
	public static bool SetGlobalValue( string name, IMars value )
	{
		// The value is wrapped in a new Mars before it is handed to the core.
		return CanvasMgr.g_pCore.SetGlobValue( name, new Mars( value ) );
	}
	
	/// <summary>
	/// 获取全局变量
	/// </summary>
	/// <returns>返回数值</returns>
	/// <param name="name">名称.</param>
	public static IMars GetGlobalValue( string name )
	{
		return CanvasMgr.g_pCore.GetGlobValue( name );
	}
	
	/// <summary>
	/// 判定全局变量是否存在
	/// </summary>
	public static bool FindGlobalValue( string name )
	{
		return CanvasMgr.g_pCore.FindGlobValue( name );
	}
	
    /// <summary>
	/// 设置全局实体
	/// </summary>
	public static bool SetGlobalEntity( string name, IEntity pEntity )
	{
		// Only the entity's ID is stored, tagged as an object. pEntity must not be null, since
		// GetID is called on it directly.
		return CanvasMgr.g_pCore.SetGlobValue( name, new Mars( MARSType.MARS_T_OBJECT, pEntity.GetID() ) );
	}
	
	/// <summary>
	/// 获取全局实体
	/// </summary>
	/// <param name="name">名称.</param>
	public static IEntity GetGlobalEntity( string name )
	{
		// Resolution runs in three steps: read the global, check that it is tagged as an object,
		// then map the stored ID to an entity through the core.
		IMars pMars = CanvasMgr.g_pCore.GetGlobValue( name );
		if( pMars == null )
		{
			return null;
		}
		
		// A global that exists but holds a non-object value yields null, the same as a missing
		// one.
		if( pMars.GetType() != MARSType.MARS_T_OBJECT )
		{
			return null;
		}
		
		// The entity is looked up on every call, so the result follows whatever the core maps this
		// ID to at that moment.
		return CanvasMgr.g_pCore.GetEntity( pMars.GetObject() );
	}
	
    /// <summary>
	/// 获取实体对象
	/// </summary>
	/// <param name="id">Identifier.</param>
	public static IEntity GetEntity(GAMEID id)
	{
		return CanvasMgr.g_pCore.GetEntity(id);
	}

    /// <summary>
	/// 创建一个实体
	/// </summary>
	/// <param name="name">Name.</param>
	public static IEntity CreateEntity(string name)
	{
		return CanvasMgr.g_pCore.CreateEntity(name);
	}
	
	/// <summary>
	/// 创建一个实体
	/// </summary>
	public static IEntity CreateEntity<T>() where T : IEntity, new()
	{
		return CanvasMgr.g_pCore.CreateEntity<T>();
	}

    /// <summary>
	/// 查询自定义字段
	/// </summary>
	/// <param name="obj">对象.</param>
	/// <param name="name">字段名.</param>
	public static bool FindCustom(IEntity obj, string name)
	{
		// An entity with no custom table is treated as having no fields.
		IMarsTable pTable = obj.GetCustoms();
		if(pTable == null)
		{
			return false;
		}
		
		return pTable.Exist(name);
	}
	
	/// <summary>
	/// 移除自定义字段
	/// </summary>
	public static bool RemoveCustom(IEntity obj, string name)
	{
		IMarsTable pTable = obj.GetCustoms();
		// No table means there is nothing to remove, so this reports success rather than failure.
		if(pTable == null)
		{
			return true;
		}
		
		return pTable.Remove( name );
	}
	
	/// <summary>
	/// 查询属性或自定义布尔型字段
	/// </summary>
	public static bool QueryPropBool(NetObj obj, string name)
	{
		// Every QueryProp* method below follows one pattern: read the property into a fresh Mars,
		// then demand an exact type tag. A mismatched tag returns the default rather than
		// converting, so an int property read with QueryPropLong gives 0, not its value.
		Mars pValue = new Mars();
		if( obj.QueryProp( name, ref pValue ) == false )
		{
			return false;
		}
		
		if( pValue.GetType() != MARSType.MARS_T_BOOL )
		{
			return false;
		}
		
		return pValue.GetBool();
	}
	
	/// <summary>
	/// 查询属性或自定义32位整形字段
	/// </summary>
	public static int QueryPropInt(NetObj obj, string name)
	{
		Mars pValue = new Mars();
		if( obj.QueryProp( name, ref pValue ) == false )
		{
			return 0;
		}
		
		if( pValue.GetType() != MARSType.MARS_T_INT )
		{
			return 0;
		}
		
		return pValue.GetInt();
	}
	
	/// <summary>
	/// 查询属性或自定义64位整形字段
	/// </summary>
	public static long QueryPropLong(NetObj obj, string name)
	{
		Mars pValue = new Mars();
		if( obj.QueryProp( name, ref pValue ) == false )
		{
			return 0;
		}
		
		if( pValue.GetType() != MARSType.MARS_T_LONG )
		{
			return 0;
		}
		
		return pValue.GetLong();
	}
	
	/// <summary>
	/// 查询属性或自定义浮点字段
	/// </summary>
	public static float QueryPropFloat(NetObj obj, string name)
	{
		Mars pValue = new Mars();
		if( obj.QueryProp( name, ref pValue ) == false )
		{
			return 0;
		}
		
		if( pValue.GetType() != MARSType.MARS_T_FLOAT )
		{
			return 0;
		}
		
		return pValue.GetFloat();
	}
	
	/// <summary>
	/// 查询属性或自定义双精字段
	/// </summary>
	public static double QueryPropDouble(NetObj obj, string name)
	{
		Mars pValue = new Mars();
		if( obj.QueryProp( name, ref pValue ) == false )
		{
			return 0;
		}
		
		if( pValue.GetType() != MARSType.MARS_T_DOUBLE )
		{
			return 0;
		}
		
		return pValue.GetDouble();
	}
	
	/// <summary>
	/// 查询属性或自定义字组字段
	/// </summary>
	public static byte[] QueryPropBytes(NetObj obj, string name)
	{
		Mars pValue = new Mars();
		if( obj.QueryProp( name, ref pValue ) == false )
		{
			return null;
		}
		
		// Byte arrays share the string type tag, so this returns the UTF-8 bytes of any
		// string-tagged property.
		if( pValue.GetType() != MARSType.MARS_T_STRING )
		{
			return null;
		}
		
		return pValue.GetUtf8Bytes();
	}
	
	/// <summary>
	/// 查询属性或自定义字符串字段
	/// </summary>
	public static string QueryPropString(NetObj obj, string name)
	{
		Mars pValue = new Mars();
		if( obj.QueryProp( name, ref pValue ) == false )
		{
			return null;
		}
		
		if( pValue.GetType() != MARSType.MARS_T_STRING )
		{
			return null;
		}
		
		return pValue.GetUtf8String();
	}

	/// <summary>
	/// 查询属性或自定义GAMEID字段
	/// </summary>
	public static GAMEID QueryCustomObject(NetObj obj, string name)
	{
		// This NetObj overload returns null for a missing or non-object field, while the IEntity
		// overload further down returns GAMEID.zero.
		Mars pValue = new Mars();
		if( obj.QueryProp( name, ref pValue ) == false )
		{
			return null;
		}
		
		if( pValue.GetType() != MARSType.MARS_T_OBJECT )
		{
			return null;
		}
		
		return pValue.GetObject();
	}
	
	
	//========================================================
	
	
	/// <summary>
	/// 查询自定义布尔型字段
	/// </summary>
	public static bool QueryCustomBool(IEntity obj, string name)
	{
		// Unlike the QueryProp* methods, the QueryCustom* readers check no type tag: once the name
		// is found, the value's own accessor decides what comes back. obj itself must not be null.
		if( obj.GetCustoms() == null )
		{
			return false;
		}
		
		IMarsTable pTable = obj.GetCustoms();
		if( pTable == null )
		{
			return false;
		}
		
		IMars pValue = pTable.GetValue( name );
		if( pValue == null )
		{
			return false;
		}
		
		return pValue.GetBool();
	}
	
	/// <summary>
	/// 查询自定义32位整形字段
	/// </summary>
	public static int QueryCustomInt(IEntity obj, string name)
	{
		if( obj.GetCustoms() == null )
		{
			return 0;
		}
		
		IMarsTable pTable = obj.GetCustoms();
		if( pTable == null )
		{
			return 0;
		}
		
		IMars pValue = pTable.GetValue( name );
		if( pValue == null )
		{
			return 0;
		}
		
		return pValue.GetInt();
	}
	
	/// <summary>
	/// 查询自定义64位整形字段
	/// </summary>
	public static long QueryCustomLong(IEntity obj, string name)
	{
		if( obj.GetCustoms() == null )
		{
			return 0;
		}
		
		IMarsTable pTable = obj.GetCustoms();
		if( pTable == null )
		{
			return 0;
		}
		
		IMars pValue = pTable.GetValue( name );
		if( pValue == null )
		{
			return 0;
		}
		
		return pValue.GetLong();
	}
	
	/// <summary>
	/// 查询自定义浮点字段
	/// </summary>
	public static float QueryCustomFloat(IEntity obj, string name)
	{
		if( obj.GetCustoms() == null )
		{
			return 0;
		}
		
		IMarsTable pTable = obj.GetCustoms();
		if( pTable == null )
		{
			return 0;
		}
		
		IMars pValue = pTable.GetValue( name );
		if( pValue == null )
		{
			return 0;
		}
		
		return pValue.GetFloat();
	}
	
	/// <summary>
	/// 查询自定义双精字段
	/// </summary>
	public static double QueryCustomDouble(IEntity obj, string name)
	{
		if( obj.GetCustoms() == null )
		{
			return 0;
		}
		
		IMarsTable pTable = obj.GetCustoms();
		if( pTable == null )
		{
			return 0;
		}
		
		IMars pValue = pTable.GetValue( name );
		if( pValue == null )
		{
			return 0;
		}
		
		return pValue.GetDouble();
	}
	
	/// <summary>
	/// 查询自定义字组字段
	/// </summary>
	public static byte[] QueryCustomBytes(IEntity obj, string name)
	{
		if( obj.GetCustoms() == null )
		{
			return null;
		}
		
		IMarsTable pTable = obj.GetCustoms();
		if( pTable == null )
		{
			return null;
		}
		
		IMars pValue = pTable.GetValue( name );
		if( pValue == null )
		{
			return null;
		}
		
		return pValue.GetUtf8Bytes();
	}
	
	/// <summary>
	/// 查询自定义字符串字段
	/// </summary>
	public static string QueryCustomString(IEntity obj, string name)
	{
		// Misses return string.Empty here, where QueryPropString returns null.
		if( obj.GetCustoms() == null )
		{
			return string.Empty;
		}
		
		IMarsTable pTable = obj.GetCustoms();
		if( pTable == null )
		{
			return string.Empty;
		}
		
		IMars pValue = pTable.GetValue( name );
		if( pValue == null )
		{
			return string.Empty;
		}
		
		return pValue.GetUtf8String();
	}

	/// <summary>
	/// 查询自定义GAMEID字段
	/// </summary>
	public static GAMEID QueryCustomObject(IEntity obj, string name)
	{
		// GAMEID.zero is the result for every failing step in this overload.
		if( obj.GetCustoms() == null )
		{
			return GAMEID.zero;
		}
		
		IMarsTable pTable = obj.GetCustoms();
		if( pTable == null )
		{
			return GAMEID.zero;
		}
		
		IMars pValue = pTable.GetValue( name );
		if( pValue == null )
		{
			return GAMEID.zero;
		}
		
		return pValue.GetObject();
	}

    //========================================================
    // 添加自定义表格
	
	/// <summary>
	/// 设置自定义布尔型字段
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="value">Value.</param>
	public static bool SetCustomBool(IEntity obj, string name, bool value)
	{
		// Every SetCustom* method creates an empty custom table on first write, so later reads see
		// a non-null table. Each returns true once Assign has run. obj must be non-null in every
		// setter except SetCustomObject.
		if( obj.GetCustoms() == null )
		{
			obj.SetCustoms( new MarsTable( 0 ) );
		}
		
		IMarsTable pTable = obj.GetCustoms();
		
		pTable.Assign( name, new Mars( MARSType.MARS_T_BOOL, value ) );
		
		return true;
	}

	/// <summary>
	/// 设置自定义32位整形字段
	/// </summary>
	public static bool SetCustomInt(IEntity obj, string name, int value)
	{
		if( obj.GetCustoms() == null )
		{
			obj.SetCustoms( new MarsTable( 0 ) );
		}
		
		IMarsTable pTable = obj.GetCustoms();
		
		pTable.Assign( name, new Mars( MARSType.MARS_T_INT, value ) );
		return true;
	}

	/// <summary>
	/// 设置自定义64位整形字段
	/// </summary>
	public static bool SetCustomLong(IEntity obj, string name, long value)
	{
		if( obj.GetCustoms() == null )
		{
			obj.SetCustoms( new MarsTable( 0 ) );
		}
		
		IMarsTable pTable = obj.GetCustoms();
		
		pTable.Assign( name, new Mars( MARSType.MARS_T_LONG, value ) );
		return true;
	}

	/// <summary>
	/// 设置自定义浮点字段
	/// </summary>
	public static bool SetCustomFloat(IEntity obj, string name, float value)
	{
		if( obj.GetCustoms() == null )
		{
			obj.SetCustoms( new MarsTable( 0 ) );
		}
		
		IMarsTable pTable = obj.GetCustoms();
		
		pTable.Assign( name, new Mars( MARSType.MARS_T_FLOAT, value ) );
		return true;
	}

	/// <summary>
	/// 设置自定义双精字段
	/// </summary>
	public static bool SetCustomDouble(IEntity obj, string name, double value)
	{
		if( obj.GetCustoms() == null )
		{
			obj.SetCustoms( new MarsTable( 0 ) );
		}
		
		IMarsTable pTable = obj.GetCustoms();
		
		pTable.Assign( name, new Mars( MARSType.MARS_T_DOUBLE, value ) );
		return true;
	}
	
	/// <summary>
	/// 设置自定义字组字段
	/// </summary>
	public static bool SetCustomBytes(IEntity obj, string name, byte[] value)
	{
		if( obj.GetCustoms() == null )
		{
			obj.SetCustoms( new MarsTable( 0 ) );
		}
		
		IMarsTable pTable = obj.GetCustoms();
		
		// Bytes are tagged as strings, the same tag SetCustomUtf8Str uses, so either kind of value
		// can be read back by QueryCustomBytes or QueryCustomString.
		pTable.Assign( name, new Mars( MARSType.MARS_T_STRING, value ) );
		return true;
	}

	/// <summary>
	/// 设置自定义字符串型字段
	/// </summary>
	public static bool SetCustomUtf8Str(IEntity obj, string name, string value)
	{
		if( obj.GetCustoms() == null )
		{
			obj.SetCustoms( new MarsTable( 0 ) );
		}
		
		IMarsTable pTable = obj.GetCustoms();
		
		pTable.Assign( name, new Mars( MARSType.MARS_T_STRING, value ));
		return true;
	}

	/// <summary>
	/// 设置自定义GAMEID型字段
	/// </summary>
	public static bool SetCustomObject(IEntity obj, string name, GAMEID value)
	{
		// This is the only setter that guards against a null entity, returning false instead of
		// throwing.
		if( obj == null)
		{
			return false;
		}
		
		if( obj.GetCustoms() == null )
		{
			obj.SetCustoms( new MarsTable( 0 ) );
		}
		
		IMarsTable pTable = obj.GetCustoms();
		
		pTable.Assign( name, new Mars( MARSType.MARS_T_OBJECT, value ) );
		return true;
	}

	/// <summary>
	/// 断言
	/// </summary>
	public static void Assert( bool value )
	{
		// A failed assertion only logs an error; execution continues and nothing is thrown.
		if( !value )
		{
			Debug.LogError("assert");
		}
	}
}
