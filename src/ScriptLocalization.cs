/*
 * Exposes each localization term as a static read-only property whose getter passes the term's key
 * to LocalizationManager.GetTermTranslation on every read. Nothing is cached here, so each read
 * asks LocalizationManager again. The properties are independent of one another and need no order
 * of calls.
 */
namespace I2.Loc
{
	/// <summary>
	/// The game's terms, one property each, answered in the current language.
	/// </summary>
	public static class ScriptLocalization
	{
		/// <summary>
		/// The key is a string literal that equals the property's name. Renaming a property leaves
		/// its lookup unchanged. A new property must spell its key exactly as the term is spelled,
		/// case included.
		/// </summary>
		public static string TextCheckConnectionReload { get { return LocalizationManager.GetTermTranslation("TextCheckConnectionReload"); } }
		public static string TextCodeNotFound { get { return LocalizationManager.GetTermTranslation("TextCodeNotFound"); } }
		public static string TextConnectionFailed { get { return LocalizationManager.GetTermTranslation("TextConnectionFailed"); } }
		public static string TextEnjoyingBounsyv { get { return LocalizationManager.GetTermTranslation("TextEnjoyingBounsyv"); } }
		public static string TextFailedv { get { return LocalizationManager.GetTermTranslation("TextFailedv"); } }
		public static string TextForEvery2FriendUnlockFree { get { return LocalizationManager.GetTermTranslation("TextForEvery2FriendUnlockFree"); } }
		public static string TextLater { get { return LocalizationManager.GetTermTranslation("TextLater"); } }
		public static string TextNoThanks { get { return LocalizationManager.GetTermTranslation("TextNoThanks"); } }
		public static string TextPlayInstantly { get { return LocalizationManager.GetTermTranslation("TextPlayInstantly"); } }
		public static string TextPurchaseFailedTryAgain { get { return LocalizationManager.GetTermTranslation("TextPurchaseFailedTryAgain"); } }
		public static string TextPurchaseSuccess { get { return LocalizationManager.GetTermTranslation("TextPurchaseSuccess"); } }
		public static string TextPurchasing { get { return LocalizationManager.GetTermTranslation("TextPurchasing"); } }
		public static string TextRestoreFailed { get { return LocalizationManager.GetTermTranslation("TextRestoreFailed"); } }
		public static string TextRestoreOK { get { return LocalizationManager.GetTermTranslation("TextRestoreOK"); } }
		public static string TextRestoring { get { return LocalizationManager.GetTermTranslation("TextRestoring"); } }
		public static string TextShareTemplate { get { return LocalizationManager.GetTermTranslation("TextShareTemplate"); } }
		public static string TextSubmissionFailedTryAgain { get { return LocalizationManager.GetTermTranslation("TextSubmissionFailedTryAgain"); } }
		public static string TextSubmitting { get { return LocalizationManager.GetTermTranslation("TextSubmitting"); } }
		public static string TextSuccess { get { return LocalizationManager.GetTermTranslation("TextSuccess"); } }
		public static string TextUnlockv { get { return LocalizationManager.GetTermTranslation("TextUnlockv"); } }
		public static string TextWantUnlockNowv { get { return LocalizationManager.GetTermTranslation("TextWantUnlockNowv"); } }
		public static string TextWouldYouLikeToShare { get { return LocalizationManager.GetTermTranslation("TextWouldYouLikeToShare"); } }
		/// <summary>
		/// A caller that keeps the returned string keeps the text as it was at that read. To follow
		/// the language of the moment, read the property again.
		/// </summary>
		public static string TextYesv { get { return LocalizationManager.GetTermTranslation("TextYesv"); } }
	}
}
