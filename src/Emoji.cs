/// <summary>
/// Emoji names whose values follow declaration order from zero, so inserting a member shifts every
/// later value.
/// </summary>
public enum Emoji
{
    pickaxe, crossedfingers, hourglass, 
    think, shrugm, shrugf, clock, fear, fearscream,
    free, party, gift, package, hundred, okay, bicep, fourclock, clover, scroll,
    magicball, magem, magef,
    snowman, snowflake, crown,
    hearta, heartb, heartpurple,
    moneyface, moneybag, gem,
    sunglasses
}
