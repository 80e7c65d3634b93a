/*
 * Wraps either a live WWW or a raw byte array behind one WWW-like set of properties, so callers
 * read content the same way whether it came from a download or from memory. Each getter forwards
 * to the WWW when one is held and otherwise derives its result from the bytes and URL given at
 * construction. A third constructor describes a failed load with a message and an empty array, so
 * size-like properties return zero. Dispose releases the WWW and drops the bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Lorroren.ResourceManager
{
	public class ResourceContent : IDisposable
	{
		private WWW www;
		private byte[] rawBytes;
		private string rawBytesUrl;
		private string errorMessage;
		private AssetBundle rawAssetBundle;

		public static TextureFormat PreferedTextureFormat = TextureFormat.ARGB32;

		public ResourceContent(WWW www)
		{
			this.www = www;
		}

		public ResourceContent(byte[] rawBytes, string url)
		{
			this.rawBytes = rawBytes;
			this.rawBytesUrl = url;
		}

		public ResourceContent(string url, string errorMessage)
		{
			this.rawBytesUrl = url;
			this.errorMessage = errorMessage;
			// Empty array rather than null, so bytes, size and bytesDownloaded return 0 for an
			// error result.
			this.rawBytes = new byte[0];
		}

		public AssetBundle assetBundle
		{
			get {
				if (this.www != null)
				{
					return this.www.assetBundle;
				}
				else
				{
					// Loads synchronously from memory on first access; later reads return the same
					// AssetBundle while it stays loaded.
					if (this.rawAssetBundle == null)
					{
						this.rawAssetBundle = AssetBundle.CreateFromMemoryImmediate(this.rawBytes);
					}
					return this.rawAssetBundle;
				}
			}
		}

		public AudioClip audioClip
		{
			get {
				if (this.www != null)
				{
					return this.www.audioClip;
				}
				else
				{
					// Treats the bytes as 32-bit samples, four per float: 8 bytes give 2 samples,
					// while 7 bytes give 1 and the last 3 are ignored.
					float[] f = new float[rawBytes.Length / 4];
					for (int i = 0; i < f.Length; ++i)
					{
						// On little-endian machines each group of four is reversed in place to
						// read it as big-endian; this changes rawBytes itself, so bytes and text
						// return the reordered data afterwards.
						if (System.BitConverter.IsLittleEndian) Array.Reverse(rawBytes, i * 4, 4);
						f[i] = System.BitConverter.ToSingle(rawBytes, i * 4) / int.MaxValue;
					}
					// Creates a mono, 44100 Hz, non-streamed clip whose length is the sample
					// count; a new clip is built on each read.
					AudioClip clip = AudioClip.Create("testSound", f.Length, 1, 44100, false);
					clip.SetData(f, 0);
					return clip;
				}
			}
		}

		public byte[] bytes
		{
			get
			{
				if (this.www != null)
				{
					return this.www.bytes;
				}
				else
				{
					return this.rawBytes;
				}
			}
		}

		public int bytesDownloaded
		{
			get
			{
				if (this.www != null)
				{
					return this.www.bytesDownloaded;
				}
				else
				{
					return this.rawBytes.Length;
				}
			}
		}

		public string error
		{
			get
			{
				if (this.www != null)
				{
					return this.www.error;
				}
				else
				{
					// Raw content built without a message reports an empty string, not null.
					return this.errorMessage ?? string.Empty;
				}
			}
		}

		public bool isDone
		{
			get
			{
				if (this.www != null)
				{
					return this.www.isDone;
				}
				else
				{
					return true;
				}
			}
		}

		public float progress
		{
			get
			{
				// Returns 1 in every case, including while a wrapped WWW is still loading.
				return 1;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get
			{
				if (this.www != null)
				{
					return this.www.responseHeaders;
				}
				else
				{
					// A new empty dictionary is returned on each call.
					return new Dictionary<string, string>();
				}
			}
		}

		public int size
		{
			get
			{
				if (this.www != null)
				{
					return this.www.size;
				}
				else
				{
					return this.rawBytes.Length;
				}
			}
		}

		public string text
		{
			get
			{
				if (this.www != null)
				{
					return this.www.text;
				}
				else
				{
					return Encoding.UTF8.GetString(this.rawBytes);
				}
			}
		}

		public Texture2D texture
		{
			get {
				if(this.www != null)
				{
					return this.www.texture;
				}
				else
				{
					// Decodes a new texture on every read, so callers keep the result rather than
					// reading it repeatedly.
					return ResourceContent.CreateTexture(this.rawBytes);
				}
			}
		}

		public static Texture2D CreateTexture(byte[] bytes)
		{
			// The 4x4 size is only a starting size; LoadImage resizes the texture to the decoded
			// image.
			var texture = new Texture2D(4, 4, ResourceContent.PreferedTextureFormat, false);
			texture.LoadImage(bytes);
			return texture;
		}
		
		public Texture2D textureNonReadable
		{
			get
			{
				if (this.www != null)
				{
					return this.www.textureNonReadable;
				}
				else
				{
					// Without a WWW the readable texture is returned.
					return this.texture;
				}
			}
		}
		
		public string url
		{
			get
			{
				if (this.www != null)
				{
					return this.www.url;
				}
				else
				{
					return this.rawBytesUrl;
				}
			}
		}

		public AudioClip GetAudioClip(bool threeD)
		{
			throw new NotImplementedException("Please implement this and send a pull request to us(Kiban team)!" );
		}
		
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			throw new NotImplementedException("Please implement this and send a pull request to us(Kiban team)!" );
		}

		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			throw new NotImplementedException("Please implement this and send a pull request to us(Kiban team)!" );
		}
		
		public AudioClip GetAudioClipCompressed(bool threeD)
		{
			throw new NotImplementedException("Please implement this and send a pull request to us(Kiban team)!" );
		}
		
		public AudioClip GetAudioClipCompressed(bool threeD, AudioType audioType)
		{
			throw new NotImplementedException("Please implement this and send a pull request to us(Kiban team)!" );
		}
		
		public AudioClip GetAudioClipCompressed()
		{
			throw new NotImplementedException("Please implement this and send a pull request to us(Kiban team)!" );
		}
		
		public void Dispose()
		{
			if (this.www != null)
			{
				this.www.Dispose();
				this.www = null;
			}
			this.rawBytes = null;
		}
	}
}
