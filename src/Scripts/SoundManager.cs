using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound effects and the music by name (or alias).
/// </summary>
internal class SoundManager
{
    private int nextId;

    private readonly Dictionary<int, string> loopingSounds = new Dictionary<int, string>();

    private string currentMusic;

    /// <summary>
    /// Plays a sound; a looped one lasts until StopSfx. Returns its id, -1 when there is nothing to play.
    /// extra1 / extra2: mixing options; they change nothing.
    /// </summary>
    internal int PlaySfx(string name, bool loop = false, bool extra1 = false, bool extra2 = false)
    {
        if (string.IsNullOrEmpty(name))
        {
            return -1;
        }
        int id = nextId++;
        if (loop)
        {
            loopingSounds[id] = name;
            Debug.Log("[sound] " + name + " (loop)");
        }
        else
        {
            Debug.Log("[sound] " + name);
        }
        return id;
    }

    /// <summary>
    /// Plays a sound at the position of source.
    /// </summary>
    internal int PlaySfx(string name, GameObject source)
    {
        return PlaySfx(name);
    }

    /// <summary>
    /// Stops a looped sound; -1 and sounds already over are ignored.
    /// </summary>
    internal void StopSfx(int id, bool fadeOut = false)
    {
        string name;
        if (loopingSounds.TryGetValue(id, out name))
        {
            loopingSounds.Remove(id);
            Debug.Log("[sound] " + name + " stopped");
        }
    }

    /// <summary>
    /// Plays the music named alias instead of the current one. Returns its id.
    /// </summary>
    internal int PlayMusicFromAliases(string alias, bool loop)
    {
        if (string.IsNullOrEmpty(alias))
        {
            return -1;
        }
        if (alias == currentMusic)
        {
            return nextId++;
        }
        StopMusic();
        currentMusic = alias;
        Debug.Log("[music] " + alias);
        return nextId++;
    }

    internal void StopMusic()
    {
        if (currentMusic != null)
        {
            Debug.Log("[music] " + currentMusic + " stopped");
            currentMusic = null;
        }
    }
}
