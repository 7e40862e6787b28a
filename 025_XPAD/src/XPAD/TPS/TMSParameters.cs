namespace XPAD.TPS
{
    /// <summary>
    /// The keys of the extras that the station setup hands to the measuring screen (TPSSurveyPos).
    /// They are hidden like the strings of Surveying.StringTable and, like them, are not decoded:
    /// each gives the default, the empty string (see README).
    /// </summary>
    internal static class TMSParameters
    {
        public static readonly string c054b1b6d73ebfd541601d518a5d07983 = "";
        public static readonly string c2dd3394a0ab74e3ca8b281c8b07dc4f1 = "";
        public static readonly string c41129961547ea8301b8850017ef1c9cd = "";
        public static readonly string c692412e3cd27e9b78e28f8ca2c13063b = "";
        public static readonly string c7cede186c482c90fac7bdc4b3149a34f = "";
        public static readonly string c881b7d6b04824f89c9c4f1cee2b672de = "";
        public static readonly string c9c974c7f341d60caaa7461b334d4d7a4 = "";
        public static readonly string ca92b0c41059fb1315eb5e86891d1bad8 = "";
        public static readonly string cbc55dd7b865e1ffe7a665a70bbf2f0ce = "";
        public static readonly string cbf54f5a9ad6281d9728977e035d7ce8b = "";
        public static readonly string cc4a467fbbc7d110af36e04b641d4c8f8 = "";
    }
}
