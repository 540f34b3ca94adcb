using System;

/// <summary>
/// A body of the trash container: the fields of DeadBodyWorld plus the character type.
/// </summary>
[Serializable()]
public class DeadBody : DeadBodyWorld
{
    public string gameobjectUniform = string.Empty;
}
