namespace AlreNo
{
    /// <summary>
    /// Explicit values fix each code's number, so reordering or inserting members would change
    /// stored or compared values; underscores replace the hyphen in culture names like zh-CN.
    /// </summary>
    internal enum Languages
    {
        en = 0,
        it = 1,
        fr = 2,
        de = 3,
        es = 4,
        nl = 5,//flemish
        pt = 6,//portoguese
        zh_CN = 7,//cinese semplificato
        zh_TW = 8,//cinese tradizionale
        ar = 9,//arabic
        ru = 10,//russian
        tr = 11,//turkish
        el = 12,//greek
        pl = 13,//polish
        hu = 14,//hungarian
        cs = 15,//czech
        hr = 16,//croatian
        ro = 17,//romanian
        bg = 18,//bulgarian
        sr = 19,//serbian
        sl = 20,//Slovenian
    }
}
