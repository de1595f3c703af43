/*
 * Localization ids of the texts that EndLessGame formats or shows as dialogs.
 */
public enum TextForMatType
{
    TEXTFORMAT_ENDLESS_PROMPT = 3000,
    TEXTFORMAT_ENDLESS_RELIVE = 3001,
    TEXTFORMAT_NOT_YET = 3002,
    TEXTFORMAT_ENERGY_NOT_ENOUGH = 3003,
}
