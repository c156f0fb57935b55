// Stand-in for the authoring server's proxy library (ASProxy): the language it is started in.
namespace ASProxy
{
    public enum LangType
    {
        LANG_EN = 0,
        LANG_JA,
        LANG_FR,
        LANG_DE,
        LANG_IT,
        LANG_ES,
        LANG_NL,
        LANG_RU,
        LANG_KO,
        LANG_ZH_CN,
        LANG_ZH_TW,
    }
}
