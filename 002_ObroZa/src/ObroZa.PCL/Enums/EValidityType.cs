/*
 * Lists validity modes on a short base: a day count, a fixed date, or lifetime access.
 */
namespace ObroZa.Enums
{
    public enum EValidityTypes : short
    {
        ValidityInDays = 0,
        FixedDate = 1,
        AccessForLife = 2,
    }
}
