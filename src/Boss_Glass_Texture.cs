/*
 * Gives a mesh a pulsing, scrolling emissive texture that is repeatedly refilled from downloaded
 * images. Start builds a 768x768 white texture, Update pulses the emission colour and scrolls the
 * main texture, and a coroutine loops downloads one second apart. After each successful download
 * it shifts the middle band left by 256 pixels and writes the new image into its right part. It
 * pushes the texture to the material every second column, so the change sweeps in gradually.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class Boss_Glass_Texture : MonoBehaviour {
	public Texture2D matTexture, dl_texture;
	Material mat;
	MeshRenderer mr;

	public Image renderCamImg;
	// Use this for initialization


	void Start () {
		mr = GetComponent<MeshRenderer> ();
		mat = mr.materials [0];

		matTexture = new Texture2D (768, 768, TextureFormat.ARGB32, false);

		for (int x = 0; x < matTexture.width; x++) {
			for (int y = 0; y < matTexture.height; y++) {
				matTexture.SetPixel (x, y, Color.white);
			}
		}
		matTexture.Apply ();

		StartCoroutine (Texture_Fetch_N_Set ());
	}
	
	// Update is called once per frame
	float offsetX;
	void Update () {
		// sin/8 + 0.25 ranges from 0.125 to 0.375, so the emission stays a dim blend toward red.
		mat.SetColor ("_EmissionColor", Color.Lerp (Color.clear, Color.red, Mathf.Sin (Time.time) / 8f + 0.25f));
		offsetX += Time.deltaTime / 20f;
		mat.SetTextureOffset ("_MainTex", new Vector2 (offsetX, 0.13f));
	}

	IEnumerator Texture_Fetch_N_Set(){
		var running = true;

		while (running) {
			WWW www = new WWW ("http://images.example/image_fetch.php?random=3");

			yield return www;
			print ("texture loading: " + www.error);

			if (string.IsNullOrEmpty (www.error)) {
				print ("texture loading no problem");

				Destroy (dl_texture);
				dl_texture = www.texture;


				renderCamImg.sprite = Sprite.Create (matTexture, new Rect (0f, 0f, matTexture.width, matTexture.height), new Vector2 (0.5f, 0.5f));

				// set pixel
				for (int x = 256; x < matTexture.width; x++) {
					for (int y = 256; y < 512; y++) {
						matTexture.SetPixel (x - 256, y, matTexture.GetPixel (x, y));
						if (x >= 512) {
							matTexture.SetPixel (x, y, dl_texture.GetPixel (x-512, y-256));
						}
					}

					if (x % 2 == 0) {
						matTexture.Apply ();
						mat.SetTexture ("_EmissionMap", matTexture);
						mr.materials = new Material[]{ mat };
						yield return new WaitForFixedUpdate ();
					}
				}

				print ("image finally loaded!");
				matTexture.Apply ();
				mat.SetTexture ("_EmissionMap", matTexture);
				mr.materials = new Material[]{ mat };
			} else {
				print ("texture error: " + www.error);
			}

			yield return new WaitForSeconds (1f);
		}
	}
}
