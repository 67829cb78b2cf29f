// Stand-in for spine-csharp's attachment and atlas types (Spine runtime 2.1): only named by the Spine interfaces
// in src (AttachmentLoader, TextureLoader); there is no art, so they hold nothing.
namespace Spine
{
    public class RegionAttachment
    {
    }

    public class MeshAttachment
    {
    }

    public class SkinnedMeshAttachment
    {
    }

    public class BoundingBoxAttachment
    {
    }

    public class AtlasPage
    {
    }
}
