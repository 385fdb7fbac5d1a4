// Stand-in for SOOMLA's JSONObject (global namespace): only passed as the extra argument of
// StoreEvents.OnRestoreTransactionsFinished; the game never reads it, so it holds nothing.
public class JSONObject { }
