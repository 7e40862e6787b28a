/*
 * Selects which history a manager reads: chat messages or points.
 */
using Newtonsoft.Json;

namespace MIRITIA.Collaborative
{
    public enum CollaborativeHistoryType
    {
        Message,
        Point,
    }
}
