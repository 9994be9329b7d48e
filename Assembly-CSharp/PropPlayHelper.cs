using UnityEngine;

/// <summary>
/// What a cut prop needs to play its end: its name, its cake colour, an effect clone and a sound.
/// </summary>
public class PropPlayHelper : MonoBehaviour
{
    protected string PropSelector(GameObject prop)
    {
        return prop.name;
    }

    /// <summary>
    /// Cakes are named kind_colour, e.g. "Cake_Red": the colour is the text after the last '_'
    /// (the whole name when there is none) and picks the effect clip "Collide" + colour.
    /// </summary>
    protected CakeEvent CakeSelector(string propName)
    {
        CakeEvent cake = new CakeEvent();
        cake.CakeColor = propName.Substring(propName.LastIndexOf('_') + 1);
        return cake;
    }

    protected GameObject ClonePrefab(GameObject prefab, Vector3 position)
    {
        return Instantiate(prefab, position, Quaternion.identity) as GameObject;
    }

    /// <summary>
    /// Plays on a new object that AudioSourceHelper destroys afterwards, so the sound outlives the
    /// prop.
    /// </summary>
    protected void PlayMusic(AudioClip clip)
    {
        GameObject player = new GameObject("PropSound");
        player.AddComponent<AudioSourceHelper>().PlayClips(new AudioClip[] { clip });
    }
}
