/*
 * Adds TryGet to Dictionary; it returns the stored value, or the default (null or zero) when the
 * key is missing.
 */
using System.Collections.Generic;
using UnityEngine;


public static class DictionaryExtension 
{
    //拓展Dictionary的方法
    public static Tvalue TryGet<Tkey,Tvalue >(this Dictionary<Tkey,Tvalue>dict,Tkey key)
    {
       Tvalue value = default;
       dict.TryGetValue(key,out value);
      return value;
    }
}
