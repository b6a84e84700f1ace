/*
 * Data shapes for cloud-stored documents and for patches between document versions. Each kind is
 * grouped into a package with four slots: player, inventory, state and version. Both package
 * constructors create all four slot objects up front, so a new package never has a null slot until
 * a caller replaces one.
 */
namespace Gravity.ColorRoad
{
    public class CloudDocument
    {
        public int docVersion;
        public string hash;
        public string data;
    }

    public class CloudPatch
    {
        /// <summary>
        /// A patch records a source and a target version number together with its own hash and diff
        /// text.
        /// </summary>
        public int sourceDocVersion;
        public int targetDocVersion;
        public string hash;
        public string diff;
    }

    public class CloudDocumentPackage
    {
        public CloudDocument player;
        public CloudDocument inventory;
        public CloudDocument state;
        public CloudDocument version;

        public CloudDocumentPackage()
        {
            player = new CloudDocument();
            inventory = new CloudDocument();
            state = new CloudDocument();
            version = new CloudDocument();
        }
    }

    public class CloudPatchPackage
    {
        public CloudPatch player;
        public CloudPatch inventory;
        public CloudPatch state;
        public CloudPatch version;

        public CloudPatchPackage()
        {
            player = new CloudPatch();
            inventory = new CloudPatch();
            state = new CloudPatch();
            version = new CloudPatch();
        }
    }
}
