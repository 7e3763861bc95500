using System;

/// <summary>
/// The build's version, read by DataLoader from the "version" resource; 1.2 prints as "1.2".
/// </summary>
[Serializable]
public class BuildVersion
{
    public int Major;
    public int Minor;

    public override string ToString()
    {
        return Major + "." + Minor;
    }
}
