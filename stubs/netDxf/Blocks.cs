// Stand-in for netDxf (DXF reading and writing, not served by a registry): a named block of entities
// and attribute definitions.
using System.Collections.Generic;
using netDxf.Entities;
using netDxf.Tables;

namespace netDxf.Blocks
{
    public class Block : TableObject
    {
        public List<EntityObject> Entities { get; private set; }
        public Dictionary<string, AttributeDefinition> Attributes { get; private set; }

        public Block(string name) : base(name)
        {
            Entities = new List<EntityObject>();
            Attributes = new Dictionary<string, AttributeDefinition>();
        }
    }
}
