/*
 * Names texture pixel formats, from single-channel Alpha up to full RGBA8888.
 */
namespace Spine {
	public enum Format {
		Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
	}
}
