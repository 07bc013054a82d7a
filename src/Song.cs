/*
 * Holds one song's metadata, its hits and its per-play results, and can clear every hit's state
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class Song {
    public Song()
    {
        // Both constructors create an empty Hits list, so Hits is not null unless it is later set
        // to null.
        Hits = new List<Hit>();
    }
    public Song(int id, string name, int bpm, TextAsset resource, AudioClip source)
    {
        Id = id;
        Hits = new List<Hit>();
        Name = name;
        Bpm = bpm;
        Resource = resource;
        Source = source;
    }

    public List<Hit> Hits { get; set; }

    public string Name { get; set; }

    public int Bpm { get; set; }

    public TextAsset Resource { get; set; }

    public AudioClip Source { get; set; }

    public int Id { get; set; }

    public float WhispererTime { get; set; }

    public float Score { get; set; }

    public float Accuracy { get; set; }

    public int HitsInARow { get; set; }

    /// <summary>
    /// Clears only the three per-hit flags; Score, Accuracy and HitsInARow keep their values.
    /// </summary>
    public void Reset()
    {
        foreach (Hit hit in Hits)
        {
            hit.Animated = false;
            hit.Failed = false;
            hit.Played = false;
        }
    }
}
