/// <summary>
/// The live seasonal event. None, the default, means no event; the others in the order
/// EventController.Init handles them, then Easter.
/// </summary>
public enum SpecialEvent
{
  None,
  Lucky,
  Winter,
  Harvest,
  NewYear,
  Halloween,
  Easter
}
