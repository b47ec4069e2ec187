using System;
using UnityEngine;

/// <summary>
/// The sprites of one Resources folder, looked up by name.
/// </summary>
public class AtlasSprite
{
    private Sprite[] sprites;

    public AtlasSprite(string path)
    {
        sprites = Resources.LoadAll<Sprite>(path.TrimEnd('/'));
    }

    public Sprite GetSprite(string name)
    {
        return Array.Find(sprites, s => s.name == name);
    }
}
