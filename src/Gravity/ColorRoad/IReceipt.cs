/*
 * A purchase receipt: currency code, numeric and formatted price, product ID and vendor, all
 * read-only.
 */
namespace Gravity.ColorRoad
{
	public interface IReceipt
	{
		string CurrencyCode { get; }
		string FormattedPrice { get; }
		double Price { get; }
		string ProductID { get; }
		string Vendor { get; }
	}
}
