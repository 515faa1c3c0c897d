/// <summary>
/// The relic (spell card) window under the name the relic book uses (csPopupRelic_Book
/// .mRelicPopupController): all of its work is csPopupRelic's.
/// </summary>
public class csPopupSpellCard : csPopupRelic
{
}
