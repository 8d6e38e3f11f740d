using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Marks a data manager that DataManagerPool serves.
    /// </summary>
    public class ModelRegisterAttribute : Attribute
    {
        public ModelRegisterAttribute(string assemblyName)
        {
        }
    }

    /// <summary>
    /// A data manager keeps its save as one JSON string in PlayerPrefs under its class name.
    /// </summary>
    public abstract class DataManagerBase
    {
        public abstract void OnInit();

        public virtual void OnRelease()
        {
        }

        public abstract void OnSave();

        /// <summary>
        /// The stored JSON, or "" when nothing was saved.
        /// </summary>
        public string ReadLocalData()
        {
            return PlayerPrefs.GetString(GetType().Name, "");
        }

        public void SaveLocalData(string json)
        {
            PlayerPrefs.SetString(GetType().Name, json);
        }
    }

    /// <summary>
    /// Creates each data manager once (calling its OnInit) and saves them all.
    /// </summary>
    public class DataManagerPool
    {
        private readonly Dictionary<Type, DataManagerBase> m_Models = new Dictionary<Type, DataManagerBase>();
        private readonly List<DataManagerBase> m_Order = new List<DataManagerBase>();

        public static DataManagerPool Instance { get; } = new DataManagerPool();

        public T GetModel<T>() where T : DataManagerBase
        {
            DataManagerBase model;
            if (!m_Models.TryGetValue(typeof(T), out model))
            {
                model = (DataManagerBase)Activator.CreateInstance(typeof(T), true);
                // Stored before OnInit so a manager reaching itself during OnInit gets this instance.
                m_Models.Add(typeof(T), model);
                m_Order.Add(model);
                model.OnInit();
            }
            return (T)model;
        }

        /// <summary>
        /// Calls OnSave on every created manager, then writes the prefs to disk.
        /// </summary>
        public void SaveData()
        {
            foreach (DataManagerBase model in m_Order.ToArray())
            {
                model.OnSave();
            }
            PlayerPrefs.Save();
        }
    }
}
