/*
 * Adds particle effects to the loaded level and manages the marks left on the ground. Start takes
 * the level object from the inspector or from RoundManager.m_levelMesh and attaches effect
 * instances under every descendant whose name starts with a marker prefix. addGroundEffect keeps
 * at most five recent ground marks; older ones move to a fade list that Update dims each frame and
 * then destroys.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelEffects : MonoBehaviour {
	public static LevelEffects instance;
	public GameObject level;
	public GameObject candle;
	public GameObject bubble;
	public GameObject leavs;
	void Start () {
		instance = this;
		GameObject currentLevel;
		if(level == null){
			currentLevel = RoundManager.instance.m_levelMesh;
		}
		else{
			currentLevel = level;
		}
		createEffect(currentLevel.transform, "Candle Flame Point", candle, true);
		createEffect(currentLevel.transform, "Bubble Point", bubble, false);
		createEffect(currentLevel.transform, "Leavs Point", leavs, false);
	}
	private List<GameObject> m_listGoundEffect = new List<GameObject>();
	private List<GameObject> m_listGoundEffectDestroy = new List<GameObject>();
	/// <summary>
	/// Goes 0, 1, 2, 3 and back to 0, so new marks are lifted by 0, 0.001, 0.002 or 0.003 in turn
	/// and marks laid in the same spot sit at different heights.
	/// </summary>
	private int m_incDeltaY;
	/// <summary>
	/// Walks every descendant depth-first and keeps searching inside matched nodes too. The random
	/// texture offset is one of 0, 0.2, 0.4, 0.6 or 0.8, because the integer Range(0, 5) gives 0 to
	/// 4.
	/// </summary>
	void createEffect(Transform _Node, string _Name, GameObject effect, bool randomOffset){
		GameObject temp;
		foreach(Transform t in _Node){
			if(t != null){
				if(t.name.StartsWith(_Name)){
					temp = (GameObject)Instantiate(effect, t.position, t.rotation);
					temp.transform.parent = t.transform;
					if(randomOffset){
						ParticleRenderer particleR = temp.GetComponent<ParticleRenderer>(); 
						particleR.material.mainTextureOffset = new Vector2(Random.Range(0, 5) * 0.2f, 0);
					}
				}
				createEffect(t, _Name, effect, randomOffset);
			}
		}
	}
	public void addGroundEffect(Mobile2 owner) {
		// When five marks are already live, the oldest moves to the fade list before the new one
		// is added.
		if(m_listGoundEffect.Count == 5){
			m_listGoundEffectDestroy.Add(m_listGoundEffect[0]);
			m_listGoundEffect.RemoveAt(0);
		}
		if(m_incDeltaY == 4){
			m_incDeltaY = 0;
		}
		GameObject ground;
		Vector3 position = owner.TransformPosition.position;
		position.y += m_incDeltaY*0.001f;
		m_incDeltaY++;
		ground = (GameObject)Instantiate(owner.m_groundEffectPrefab, 
		                                 position, 
		                                 owner.TransformPosition.rotation);
		m_listGoundEffect.Add(ground);
	}
	void Update () {
		if(m_listGoundEffectDestroy.Count > 0){
			// Each frame lowers alpha by 0.01, so a mark starting at alpha 1 is gone after about
			// 100 frames. The loop runs backwards so that RemoveAt does not skip entries.
			for(int i = m_listGoundEffectDestroy.Count-1; i >= 0; i--){
				GameObject effectTemp = m_listGoundEffectDestroy[i];
				Color color = effectTemp.GetComponent<MeshRenderer>().material.color;
				color.a = color.a - 0.01f;
				if(color.a <= 0){
					m_listGoundEffectDestroy.RemoveAt(i);
					Destroy(effectTemp);
				}
				else{
					effectTemp.GetComponent<MeshRenderer>().material.color = color;
				}
			}
		}
	}
}
