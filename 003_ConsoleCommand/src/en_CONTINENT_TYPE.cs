/// <summary>
/// The device platform the auth server's login and account link requests carry
/// (CU_3P2_LOGIN_REQ.platform, CU_3P2_MEMBER_LINK_REQ.platformType): Android 2 and iPhone 3, as
/// FacadeHandler sends them; EN_ASIA is the 0 a request from any other device carries.
/// </summary>
public enum en_CONTINENT_TYPE
{
	EN_ASIA = 0,
	EN_ANDROID = 2,
	EN_IOS = 3,
}
