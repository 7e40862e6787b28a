namespace Surveying
{
    // The hidden strings (StringTable), under the name the new-surface screen reads its intent keys by.
    public static class ExtraKeys
    {
        public static string GetString2(int id) => StringTable.GetString2(id);
    }
}
