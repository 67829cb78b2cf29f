/*
 * Contract for loading an atlas page's texture by path and releasing it later as a plain object.
 */
namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}
}
