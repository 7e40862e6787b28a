// Stand-in for the Android platform: Java.Util.UUID over System.Guid.
using System;

namespace Java.Util
{
    public sealed partial class UUID : Java.Lang.Object
    {
        readonly Guid value;
        UUID(Guid value) { this.value = value; }
        /// <summary>
        /// A malformed string throws FormatException, where Java throws IllegalArgumentException.
        /// </summary>
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));
        public static UUID RandomUUID() => new UUID(Guid.NewGuid());
        public override string ToString() => value.ToString("D");
        public override bool Equals(object obj) => obj is UUID u && u.value == value;
        public override bool Equals(Java.Lang.Object obj) => Equals((object)obj);
        public override int GetHashCode() => value.GetHashCode();
    }
}
