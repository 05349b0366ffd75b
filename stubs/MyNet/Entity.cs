// Stand-in for the Mars entity/value framework's entities and core (IEntity, ICore and the core that
// CanvasMgr.g_pCore holds), written for this project from the callers in Helper.cs, Gui.cs and CanvasMgr.
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// An entity: its id (given by the core that made it) and its custom table (null until SetCustoms).
/// </summary>
public abstract class IEntity
{
    private GAMEID m_ID = GAMEID.zero;
    private IMarsTable m_Customs;

    public abstract bool Init(IMarsList args);

    public virtual bool Shut()
    {
        return true;
    }

    public GAMEID GetID()
    {
        return m_ID;
    }

    internal void SetID(GAMEID id)
    {
        m_ID = id;
    }

    public IMarsTable GetCustoms()
    {
        return m_Customs;
    }

    public void SetCustoms(IMarsTable table)
    {
        m_Customs = table;
    }
}

namespace MyNet
{
    public interface ICore
    {
        bool SetGlobValue(string name, IMars value);
        IMars GetGlobValue(string name);
        bool FindGlobValue(string name);
        IEntity GetEntity(GAMEID id);
        IEntity CreateEntity(string name);
        IEntity CreateEntity<T>() where T : IEntity, new();
    }

    /// <summary>
    /// Global values by name and entities by id. Ids count from 1.
    /// </summary>
    internal class Core : ICore
    {
        private Dictionary<string, IMars> m_GlobValues = new Dictionary<string, IMars>();
        private Dictionary<GAMEID, IEntity> m_Entities = new Dictionary<GAMEID, IEntity>();
        private long m_NextID = 1;

        public bool SetGlobValue(string name, IMars value)
        {
            m_GlobValues[name] = value;
            return true;
        }

        public IMars GetGlobValue(string name)
        {
            IMars value;
            if (m_GlobValues.TryGetValue(name, out value))
            {
                return value;
            }
            return null;
        }

        public bool FindGlobValue(string name)
        {
            return m_GlobValues.ContainsKey(name);
        }

        public IEntity GetEntity(GAMEID id)
        {
            IEntity entity;
            if (id != null && m_Entities.TryGetValue(id, out entity))
            {
                return entity;
            }
            return null;
        }

        // The type is looked up by full name, else by short name, in the loaded assemblies.
        public IEntity CreateEntity(string name)
        {
            Type type = FindEntityType(name);
            if (type == null)
            {
                return null;
            }
            return Register((IEntity)Activator.CreateInstance(type));
        }

        public IEntity CreateEntity<T>() where T : IEntity, new()
        {
            return Register(new T());
        }

        private IEntity Register(IEntity entity)
        {
            entity.SetID(new GAMEID(m_NextID++));
            entity.Init(null);
            m_Entities[entity.GetID()] = entity;
            return entity;
        }

        private static Type FindEntityType(string name)
        {
            Type byShortName = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type == null || type.IsAbstract || !typeof(IEntity).IsAssignableFrom(type)
                        || type.GetConstructor(Type.EmptyTypes) == null)
                    {
                        continue;
                    }
                    if (type.FullName == name)
                    {
                        return type;
                    }
                    if (type.Name == name && byShortName == null)
                    {
                        byShortName = type;
                    }
                }
            }
            return byShortName;
        }
    }
}
