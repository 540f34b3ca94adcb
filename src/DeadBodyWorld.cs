/*
 * Serializable record of one body's fields, all held as strings, with empty defaults except
 * latitude and longitude, which start at fixed coordinates.
 */
using System;

[Serializable()]
public class DeadBodyWorld
{
    public string gameobjectId = string.Empty;
    public string gameobjectIp = string.Empty;
    public string gameobjectTown = string.Empty;
    public string gameobjectCountry = string.Empty;
    public string gameobjectLat = "8.53";
    public string gameobjectLng = "43.7";
    public string gameobjectVirtualX = string.Empty;
    public string gameobjectVirtualY = string.Empty;
    public string gameobjectCreate = string.Empty;
}
