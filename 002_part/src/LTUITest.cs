/*
 * A singleton holding prefab arrays whose getters each instantiate a new copy, which the caller
 * then owns and must parent or destroy.
 */
using UnityEngine;

public class LTUITest : MonoBehaviour {

	public GameObject[] Boats;

	public GameObject[] Pets;

    public GameObject[] Rides;

    public GameObject MaxLevelRole;

	public static LTUITest instance;
	// Use this for initialization
	void Awake () {
		instance = this;
	}

    public GameObject GetMaxRoleModel()
    {
        return Instantiate(MaxLevelRole) as GameObject;
    }

    public GameObject GetBoatModelByLevel(int level)
	{
		// Levels are 1-based: level 1 maps to Boats[0], and level 0 is out of range.
		return Instantiate(Boats[level-1]) as GameObject;
	}


	public GameObject GetPetModelByID(int id)
	{
		// Ids below ItemID.Xiaoguai are used as the array index unchanged.
		if (id >= (int)ItemID.Xiaoguai) {
			//pets 0-5，id31-36，需要减去31
			id = id - (int)ItemID.Xiaoguai;
		}
		return Instantiate(Pets[id]) as GameObject;
	}
}
