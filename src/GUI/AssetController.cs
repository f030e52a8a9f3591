using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out the game's textures by name (blank placeholders of that name), each made once.
/// </summary>
public class AssetController : Singleton<AssetController> {
	private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

	public Texture2D GetTexture2DByName(string name) {
		Texture2D texture;
		if (!textures.TryGetValue(name, out texture)) {
			texture = new Texture2D(64, 64);
			texture.name = name;
			textures[name] = texture;
		}
		return texture;
	}
}
