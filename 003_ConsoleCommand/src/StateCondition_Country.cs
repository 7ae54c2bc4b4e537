/*
 * Is met when the current character's country, compared by its enum name, equals countryName.
 */
using Protocol;
using Protocol.Plugin.Define;

/// <summary>
/// 유저의 국가
/// </summary>
public class StateCondition_Country : EventTriggerItem_StateCondition
{
    protected eCOUNTRY country;
    public string countryName = string.Empty;

    public override bool IsVaildValue()
    {
        // Only the _COUNTRY_COUNT name is rejected. An empty countryName passes here but can never
        // match in Verify.
        if (countryName == eCOUNTRY._COUNTRY_COUNT.ToString())
            return false;
        return true;
    }

    public override bool Verify()
    {
        NrMyCharInfo info = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        // Without character info, the condition fails.
        if (null == info)
            return false;
        return countryName.Equals(info.COUNTRY.ToString());
    }

    public override string GetComment()
    {
        return string.Format("국가 정보가 {0} 으로 되어 있다면", countryName);
    }
}
