using Newtonsoft.Json;

namespace MIRITIA.Collaborative
{
    public enum Collaborative_MessageAttachType
    {
        /// <summary>
        /// Attachment values start at 100, with zero meaning no attachment.
        /// </summary>
        None = 0,
        Points = 100,
        CoordinateSystems = 101,
        XPadFile = 102,
        XPadOfficeFile = 103,
        GenericFile = 104,
        // A link to a job shared on the cloud (the share screen sends a job this way).
        xliveURL = 105,
    }

    public enum Collaborative_MessageType
    {
        /// <summary>
        /// Message type values start at 100, so zero is not a valid type.
        /// </summary>
        Text = 100,
        TopoPoint = 101,
        UserPosition = 102
    }
}
