/*
 * Lists the four attachment kinds, which match the four factory methods of AttachmentLoader.
 */
namespace Spine {
	public enum AttachmentType {
		region, boundingbox, mesh, skinnedmesh
	}
}
