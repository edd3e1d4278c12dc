/// <summary>
/// Empty public class with only a parameterless constructor and no other members.
/// </summary>
public class DomainModels
{
    public DomainModels()
    {
    }
}
