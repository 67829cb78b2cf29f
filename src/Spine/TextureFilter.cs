/*
 * Lists texture filtering modes, both plain ones and the mipmap sampling combinations.
 */
namespace Spine {
	public enum TextureFilter {
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}
}
