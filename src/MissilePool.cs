/*
 * Keeps a reusable set of missile instances cloned from one prefab. Get builds a new GameObject
 * carrying the pool. Load must run before GetMissile: it records the prefab, clears any previous
 * contents with Kill, then initialises the pool with CreateMissile as its factory. Missiles are
 * taken with GetMissile and given back with ReleaseMissile.
 */
using UnityEngine;

public class MissilePool : MonoBehaviour {

	private Missile mRes;

	private PObjPool<Missile> mObjPool = new PObjPool<Missile>();

	public static MissilePool Get() {
		var go = new GameObject();
		go.name = "MissilePool";
		var pool = go.AddComponent<MissilePool>();
		return pool;
	}

	/*	----------------------------------------------------------------
	 *	Load.
	 *	----------------------------------------------------------------
	 */
	public void Load(Missile res, int createCount, int increase) {
		// The prefab is stored before Init so that CreateMissile has a source to clone when Init
		// calls it.
		mRes = res;
		// Missiles from an earlier Load are destroyed, so reloading with a different prefab leaves
		// no old missiles in the pool.
		mObjPool.Clean(missile => {
			missile.Kill();
		});
		mObjPool.Init(CreateMissile, createCount, increase);
	}

	/*	----------------------------------------------------------------
	 *	CreateMissile.
	 *	----------------------------------------------------------------
	 */
	Missile CreateMissile() {
		// Each clone sits under the pool's object and starts inactive; Shoot is what activates it.
		var newGO = Instantiate(mRes.gameObject);
		newGO.transform.SetParent(this.transform);
		newGO.SetActive(false);
		return newGO.GetComponent<Missile>();
	}

	/*	----------------------------------------------------------------
	 *	GetMissile.
	 *	----------------------------------------------------------------
	 */
	public Missile GetMissile() {
		return mObjPool.Pop();
	}

	/*	----------------------------------------------------------------
	 *	ReleaseMissile.
	 *	----------------------------------------------------------------
	 */
	public void ReleaseMissile(Missile missile) {
		mObjPool.Push(missile);
	}
}
