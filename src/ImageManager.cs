/*
 * Returns a random texture for a resource path, loading all Texture2D assets under it on first
 * request and caching that array by path.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class ImageManager {
	private static Dictionary<string,Texture2D[]> images = new Dictionary<string,Texture2D[]>();

	public static Texture2D imageFor(string imageType) {
		Texture2D[] ts;
		try {
			ts = images[imageType];
		} catch(KeyNotFoundException) {
			ts = Resources.LoadAll<Texture2D>(imageType);
			// An empty array is cached too, so later calls for that type throw without reloading.
			images.Add(imageType, ts);
		}

		if(ts.Length > 0)
			return ts[Random.Range(0, ts.Length)];

		throw new IOException("No images for type " + imageType);
	}
}
