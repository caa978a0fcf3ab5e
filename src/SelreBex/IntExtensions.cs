namespace SelreBex;

public static class IntExtensions
{
    /// <summary>
    /// Determines wether an integer is an even number or not
    /// </summary>
    public static bool IsEven(this int numberToCheck) => numberToCheck % 2 == 0;
}
