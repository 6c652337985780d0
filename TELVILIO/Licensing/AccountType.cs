/*
 * Account kinds for LoginResponse; Standard, being first, is the default.
 */
namespace TELVILIO.Licensing
{
	public enum AccountType
	{
		Standard,
		Reseller
	};
}
