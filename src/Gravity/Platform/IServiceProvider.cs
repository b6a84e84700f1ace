/*
 * Contract for a platform service that Setup gives a listener and a product set; it then handles
 * purchases, restores, rating, the forum, recording, localized prices by product ID and game exit.
 */
namespace Gravity.Platform
{
	public interface IServiceProvider
	{
		bool IsReady { get; }

		void Setup( IServiceProviderListener listener, ProductDataCollection products );
		void Purchase( PurchaseArgs args );
		void RestorePurchases();
		void RateGame();
		void ShowForum();

		void StartRecord();
		void StopRecording();
		string GetLocalizedPriceString( string productID );
		string GetLocalizedCurrencyCode( string productID );
		decimal GetLocalizedPrice( string productID );
		void ExitGame();
	}
}
