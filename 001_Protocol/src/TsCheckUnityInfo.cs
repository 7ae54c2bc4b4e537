/*
 * Saves the cache space figure through TsCaching every minute and shows the last one in
 * _spaceOccupied; setting _initSpaceOccupied resets it once.
 */
using UnityEngine;

public class TsCheckUnityInfo : MonoBehaviour
{
    public bool _initSpaceOccupied = false;

    public string _spaceOccupied = string.Empty;

    #region Mono Func
    void Start()
    {
        // Invoked by name, first after 10 seconds, so renaming the method stops it.
        InvokeRepeating("_SaveUnityCacheSpace", 10f, 60f);
    }

    void Update()
    {
        if (_initSpaceOccupied)
        {
            TsCaching.SaveLastSpaceOccupied(0);
            _spaceOccupied = string.Empty;
            _initSpaceOccupied = false;
        }
    }
    #endregion

    void _SaveUnityCacheSpace()
    {
        TsCaching.SaveLastSpaceOccupied();
		_spaceOccupied = TsCaching.GetLastSpaceOccupied().ToString();
    }
}
