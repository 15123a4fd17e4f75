/*
 * Holds shared static values: z depths for layering scene objects, a night tint for animals and a
 * list of width and height pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public struct SupportedResolution{
	public int width;
	public int height;
	public SupportedResolution(int width, int height){
		this.width = width;
		this.height = height; 
	}
}

public class Constants {
	/// <summary>
	/// A more negative z sits nearer a camera at z -10, so from back to front the order is tile,
	/// decor, marker, character.
	/// </summary>
	public static float char_z = -2f;
	public static float tile_z = -0.01f;
	public static float tileDecor_z = -0.02f;
	public static float marker_z = -0.04f;

	public static Color32 animalNightColor = new Color32(75, 101, 154, 255);

    /// <summary>
    /// Pairs are stored as width then height, sorted by width and then height; the first pair is
    /// taller than it is wide.
    /// </summary>
    public static List<SupportedResolution> resolutions = new List<SupportedResolution>
    {
        new SupportedResolution(576, 768),
        new SupportedResolution(800, 600),
        new SupportedResolution(1024, 768),
        new SupportedResolution(1200, 900),
        new SupportedResolution(1280, 800),
        new SupportedResolution(1280, 1024),
        new SupportedResolution(1360, 768),
        new SupportedResolution(1366, 696),
        new SupportedResolution(1366, 768),
        new SupportedResolution(1440, 900),
        new SupportedResolution(1536, 864),
        new SupportedResolution(1600, 900),
        new SupportedResolution(1680, 1050),
        new SupportedResolution(1920, 1080),
        new SupportedResolution(2560, 1080),
        new SupportedResolution(2560, 1440),
        new SupportedResolution(2880, 1800),
        new SupportedResolution(3840, 2160)
    };

}
