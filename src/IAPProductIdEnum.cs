/// <summary>
/// Four product ids, in rising order: gems100, gems350, gems750 and gems2000.
/// </summary>
public enum IAPProductIdEnum
{
    gems100,
    gems350,
    gems750,
    gems2000
}
