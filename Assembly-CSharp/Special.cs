/*
 * Manages the special cake and launches props. At Start it draws one cake from SpecialCakes and a
 * count from Remains, then shows the cake's name as CakeIcon's sprite. DestroyProp decrements the
 * count through RemainCake. Each launched clone gets a Rigidbody with the given velocity and a
 * DestroyProp wired to this component's animation, sound and label settings.
 */
using UnityEngine;

// 特殊道具管理
public class Special : MonoBehaviour
{
    [SerializeField]
    public  int[]        Remains;
    [SerializeField]
    public  GameObject[] SpecialCakes;

    [SerializeField]
    GameObject CakeAnimation;
    [SerializeField]
    AudioClip  CakeSound; 
    [SerializeField]
    GameObject Label;
	[SerializeField]
	Transform  LabelSpawn;   
    [SerializeField]
    UISprite   CakeIcon;

    int        Remain;
    GameObject SpecialCake;

    void Start()
    {
        // Both arrays must be non-empty. Random.Range with int bounds excludes the upper bound, so
        // the index is always valid.
        SpecialCake = SpecialCakes[Random.Range(0, SpecialCakes.Length)];
        Remain = Remains[Random.Range(0, Remains.Length)];
        UpdateCakeIcon();
    }

    // 更新蛋糕图标
    public void UpdateCakeIcon()
    {
        // The sprite name equals the cake GameObject's name, the same name DestroyProp uses to
        // recognise the special cake.
        CakeIcon.spriteName = SpecialCake.name;
    }

    public int RemainCake
    {
        get
        {
            return Remain;
        }
        set
        {
            Remain = value;
        }
    }
    public string SpecialCakeName
    {
        get
        {
            return SpecialCake.name;
        }
    }
    
    // 生成道具
    public GameObject GenerateProp(GameObject prefab, Vector3 position, Transform spawn, Vector3 velocity)
    {
        if (prefab != null)
        {
            GameObject clone = ClonePrefab(prefab, position, spawn);

            // The new Rigidbody uses default settings, so gravity acts on the clone from its
            // launch velocity onward.
            clone.AddComponent(typeof(Rigidbody));
            clone.rigidbody.velocity = velocity;

            // These fields are everything DestroyProp needs to play its cut effect and update this
            // component's count.
            DestroyProp dp = clone.AddComponent("DestroyProp") as DestroyProp;
            dp.PropAnimation = CakeAnimation;
            dp.Sound = CakeSound;
            dp.SpecialComp = this;
            dp.Label = Label;
            dp.LabelSpawn = LabelSpawn;

            GameRate gr = clone.GetComponent<GameRate>();
            if (gr != null)
            {
                Destroy(gr);
            }

            return clone;
        }
        return null;
    }

    GameObject ClonePrefab(GameObject prefab, Vector3 position, Transform spawn)
    {
        GameObject instance = Instantiate(prefab) as GameObject;
        // Resets the name that Instantiate gives clones, so it equals the prefab's name and
        // matches SpecialCakeName.
        instance.name = prefab.name;

        // Reparenting keeps the world transform by changing localScale, so the instantiated local
        // scale is saved and restored.
        Vector3 localScale = instance.transform.localScale;
        instance.transform.parent = spawn;
        instance.transform.localScale = localScale;  

        // The world position is set after parenting, so the clone lands exactly at position
        // whatever spawn's transform is.
        instance.transform.position = position;

        return instance;
    }
}
