using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Seeds, data loading and random picks shared by the generators.
/// </summary>
public static class Utils
{
    /// <summary>
    /// A Guid made from text; its hash is the same for the same text in every run and on every
    /// machine.
    /// </summary>
    public struct ShortGuid
    {
        private readonly Guid _guid;

        private ShortGuid(Guid guid)
        {
            _guid = guid;
        }

        public static ShortGuid CreateDeterministicSGuid(string text)
        {
            return new ShortGuid(new Guid(MD5.HashData(Encoding.UTF8.GetBytes(text))));
        }

        public override int GetHashCode()
        {
            return _guid.GetHashCode();
        }
    }

    /// <summary>
    /// Loads the JSON data file of that name from the game's resources.
    /// </summary>
    public static T ReadJSON<T>(string name)
    {
        return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(name).text);
    }

    /// <summary>
    /// Picks with UnityEngine.Random, so the seed fixes the pick.
    /// </summary>
    public static T Rand<T>(this List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
