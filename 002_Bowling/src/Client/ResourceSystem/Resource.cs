/*
 * Pairs loaded Unity objects with a key made of an asset name and a ResourceType, and gives typed
 * access to them. ResourceMeta is the key, and Resource carries a meta plus a main object and any
 * sub-objects. ResourceCaster's extension methods pull a typed object out of a Resource or a
 * ResourceRuntimeHolder, or map a generic type to its ResourceType. A meta with an empty name and
 * type None marks a missing result, so callers check IsEmpty before casting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client.ResourceSystem;

namespace Client.ResourceSystem
{
    public struct Resource
    {
        public readonly ResourceMeta Meta;
        public readonly UnityEngine.Object Object;
        public readonly UnityEngine.Object[] SubObjects;

        private static Resource _emptyResource = new Resource(ResourceMeta.Empty(), (UnityEngine.Object)null);

        public Resource(ResourceMeta meta, UnityEngine.Object resource)
        {
            Meta = meta;
            Object = resource;
            SubObjects = null;
        }

        /// <summary>
        /// The first element becomes Object and the rest, in order, become SubObjects: for [a, b,
        /// c], Object is a and SubObjects is [b, c]. A single element leaves SubObjects an empty
        /// array, while a null or empty array leaves both null.
        /// </summary>
        public Resource(ResourceMeta meta, UnityEngine.Object[] allResources)
        {
            Meta = meta;
            Object = null;
            SubObjects = null;
            if(allResources != null && allResources.Length > 0)
            {
                Object = allResources[0];
                List<UnityEngine.Object> subObjects = new List<UnityEngine.Object>();
                for (int i = 1, imax = allResources.Length; i < imax; i++)
                {
                    subObjects.Add(allResources[i]);
                }
                SubObjects = subObjects.ToArray();
            }
        }

        public static Resource Empty()
        {
            return _emptyResource;
        }

        /// <summary>
        /// Only the meta is compared, so a resource with a real meta but a null Object is not
        /// empty.
        /// </summary>
        public bool IsEmpty()
        {
            return Meta.IsEmpty();
        }
    }

    public struct ResourceMeta
    {
        public readonly string Name;
        public readonly ResourceType Type;

        private static ResourceMeta _emptyMeta = new ResourceMeta(string.Empty, ResourceType.None);
        /// <summary>
        /// Built once in the constructor as "Name:Type"; a default-constructed meta has it null.
        /// </summary>
        private readonly string _toString;

        public ResourceMeta(string name, ResourceType type)
        {
            Name = name;
            Type = type;
            _toString = string.Format("{0}:{1}", Name, Type);
        }

        public static ResourceMeta Empty()
        {
            return _emptyMeta;
        }

        public bool IsEqual(ResourceMeta other)
        {
            return this.Type == other.Type && string.Equals(this.Name, other.Name);
        }

        public bool IsEmpty()
        {
            // A default-constructed meta has a null Name, and string.Equals(null, "") is false, so
            // it does not count as empty.
            return this.IsEqual(_emptyMeta);
        }

        public override string ToString()
        {
            return this._toString;
        }
    }
}

public static class ResourceCaster
{
    public static AssetBundle AssetBundleCast(this Resource r)
    {
        return r.CustomCast<AssetBundle>();
    }

    public static Texture2D Texture2DCast(this Resource r)
    {
        return r.CustomCast<Texture2D>();
    }

    public static Sprite SpriteCast(this Resource r)
    {
        return r.CustomCast<Sprite>();
    }

    /// <summary>
    /// Checks Object first, then returns the first sub-object of type T. For a texture whose
    /// sub-objects are sprites, SpriteCast gives the first sprite. Returns null when nothing
    /// matches.
    /// </summary>
    public static T CustomCast <T> (this Resource r) where T : UnityEngine.Object
    {
        T result = r.Object as T;
        if(result == null && r.SubObjects != null)
        {
            for (int i = 0, imax = r.SubObjects.Length; i < imax; i++)
            {
                result = r.SubObjects[i] as T;
                if(result != null)
                {
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Holder casts read only Object, since a holder has no sub-objects.
    /// </summary>
    public static AssetBundle AssetBundleCast(this ResourceRuntimeHolder r)
    {
        return r.Object as AssetBundle;
    }

    public static Texture2D Texture2DCast(this ResourceRuntimeHolder r)
    {
        return r.Object as Texture2D;
    }

    public static Sprite SpriteCast(this ResourceRuntimeHolder r)
    {
        return r.Object as Sprite;
    }

    public static T CustomCast<T>(this ResourceRuntimeHolder r) where T : UnityEngine.Object
    {
        return r.Object as T;
    }

    /// <summary>
    /// Compares exact types, so a subclass of one of these four, or any other type, yields None.
    /// </summary>
    public static ResourceType GetType<T>()
    {
        ResourceType resultType = ResourceType.None;
        if(typeof(T) == typeof(AssetBundle))
        {
            resultType = ResourceType.AssetBundle;
        }
        if (typeof(T) == typeof(Texture2D))
        {
            resultType = ResourceType.Texture2D;
        }
        if (typeof(T) == typeof(Sprite))
        {
            resultType = ResourceType.Sprite;
        }
        if (typeof(T) == typeof(GameObject))
        {
            resultType = ResourceType.GameObject;
        }
        return resultType;
    }
}
