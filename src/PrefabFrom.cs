// Where MgrPrefab takes a prefab from.
public enum PrefabFrom
{
    Auto
}
