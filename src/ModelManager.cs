/*
 * Keeps one instance of each model type, keyed by its Type. The static Instance builds the
 * manager, and its constructor registers PlayerModel.
 */
using System;
using System.Collections.Generic;

public class ModelManager
{
    // --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  -- 
    // Singleton

    public static ModelManager Instance  = new ModelManager();

    void Init()
    {
        Register<PlayerModel>();
    }

    // --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  --  -- 
    // Manage Models

    private Dictionary<Type, BaseModel> _ModelMap = new Dictionary<Type, BaseModel>();

    private ModelManager()
    {
        Init();
    }

    private void Register<T>() where T: BaseModel, new()
    {
        // Dictionary.Add throws on a second registration of the same type.
        _ModelMap.Add(typeof(T), new T());
    }

    public T Get<T>() where T: BaseModel
    {
        BaseModel value = null;

        if (_ModelMap.TryGetValue(typeof(T), out value))
        {
            return value as T;
        }

        // An unregistered type gives null.
        return default(T);
    }
}
