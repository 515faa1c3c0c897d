// Lets a table value that holds a text key be written key.String().
public static class LOStringExtension
{
    public static string String(this string _key)
    {
        return LO.String(_key);
    }
}
