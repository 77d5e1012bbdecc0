/*
 * Builds a hand-and-bow model as one skinned mesh, sways its aim, and runs the draw-and-shoot
 * cycle for its arrow. Start merges the skinned meshes of the equipped hero prefab and bow prefab
 * into a SkinnedMeshRenderer added to this object, then mounts an arrow under the child named J.
 * In Mode 1, Update drifts the local rotation in random diagonal steps whose size and window
 * length come from Ctrl. Shoot detaches the arrow, Update slides it forward briefly, and
 * ReMountEquip puts it back and deactivates this object.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Breath : MonoBehaviour
{

    /// <summary>
    /// Pairs the generated object with the mesh data collected for it.
    /// </summary>
    public struct AvtarInstanceInfo
    {
        public GameObject go;
        public AvtarInfo info;
    }

    /// <summary>
    /// Maps each source renderer name to its mesh data; the struct holds the dictionary by
    /// reference, so copies passed to _GetSkinMeshInfo all fill the same dictionary.
    /// </summary>
    public struct AvtarInfo
    {
        public Dictionary<string, SkinMeshInfo> skmr;
    }

    /// <summary>
    /// Mesh data for one renderer: its shared mesh, private copies of its materials, and its bone
    /// names so the bones can be rebound to this object's hierarchy.
    /// </summary>
    public struct SkinMeshInfo
    {
        public List<Material> materials;
        public Mesh mesh;
        public List<string> bonesName;
    }

    /// <summary>
    /// Sway step in degrees per second; limite below is the length of one sway window in seconds,
    /// and Ctrl replaces both.
    /// </summary>
    private float speed = 0.5f;
    private float limite = 0.5f;
    private Transform myTransform;

    private bool isCtrl = false;

    public bool isShoot = false;

    /// <summary>
    /// Time spent in the current sway window; a value of 0 makes Update pick a new direction.
    /// </summary>
    private float counter = 0;
    private float shootCounter = 0;

    /// <summary>
    /// Name of the child transform the arrow is mounted under.
    /// </summary>
    private string arrowParentName = "J";
    private Vector3 dir = new Vector3();

    private Vector3 originAngle;

    private Transform arrowParent;
    private GameObject arrow;


    private Animator handAnim;
    public Transform zhunxingTrans;

    /// <summary>
    /// Mode 1 reads equipment from UserData and sways; other values read GameConfig.PlayerData, and
    /// Mode 2 also shifts the model and uses the player-one arrow. It must be set before Start
    /// runs.
    /// </summary>
    public int Mode { get; set; }

    public void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_ChangeArrow", ChangeArrow);
    }

    public void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_ChangeArrow", ChangeArrow);
    }

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        originAngle = myTransform.localEulerAngles;
        handAnim = myTransform.GetComponent<Animator>();

        // The avatar and arrow are built first, since GetHandArrowPos, Shoot and ChangeArrow all
        // use arrow.
        _CreateAvtar();
        Idle();
        if(Mode == 2)
        {
            // Mode 2 moves the model one unit to the left in local space.
            transform.localPosition = new Vector3(myTransform.localPosition.x-1, myTransform.localPosition.y, myTransform.localPosition.z);
        }
    }

    public Vector3 GetHandArrowPos()
    {
        return arrow.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Mode == 1)
        {
            if (counter < limite)
            {
                // At the start of each window each axis becomes +1 or -1 (a roll of exactly 0
                // counts as -1) and is scaled by that frame's deltaTime. For example, speed 0.5 at
                // 0.02 s gives 0.01 degrees per frame, and that same step is reused for every
                // frame of the window.
                if (counter == 0)
                {
                    float x = Random.Range(-1.0f, 1.0f);
                    float y = Random.Range(-1.0f, 1.0f);
                    if (x > 0)
                    {
                        x = 1;
                    }
                    else
                    {
                        x = -1;
                    }
                    if (y > 0)
                    {
                        y = 1;
                    }
                    else
                    {
                        y = -1;
                    }
                    x = x * speed * Time.deltaTime;
                    y = y * speed * Time.deltaTime;
                    dir = new Vector3(x, y, 0);
                }
                counter += Time.deltaTime;

                // dir stays zero until the first pick; Lerp clamps t to 1, so the angle is simply
                // set to targetAngle.
                if (dir.x != 0)
                {
                    Vector3 targetAngle = myTransform.localEulerAngles + dir;
                    myTransform.localEulerAngles = Vector3.Lerp(myTransform.localEulerAngles, targetAngle, 5);
                }
                // Resetting to 0 ends the window, so the next frame rolls a new direction.
                if (counter >= limite)
                {
                    counter = 0;
                }
            }
        }

        if (isShoot)
        {
            // The flight lasts 0.08 seconds at 15 units per second along the arrow's -up axis,
            // about 1.2 units, before the arrow is hidden and remounted.
            shootCounter += Time.deltaTime;
            arrow.transform.position += -arrow.transform.up * 15 * Time.deltaTime;
            if (shootCounter >= 0.08f)
            {
                isShoot = false;
                shootCounter = 0;
                arrow.SetActive(false);
                StartCoroutine(ReMountEquip());
            }
        }

    }

    public void Ctrl(bool b)
    {
        isCtrl = b;
        // Each change starts a new window, so a counter past the new limit cannot stop the sway.
        counter = 0;
        if (isCtrl)
        {
            // Under control the window lengthens to 1 second and speed comes from breathLimite;
            // breathLimite 50 gives 0.5 degrees per second.
            limite = 1.0f;
            speed = GameConfig.GetInstance().breathLimite * 0.01f;
        }
        else
        {
            limite = 0.5f;
            speed = 0.3f;
        }

    }

    private void _CreateAvtar()
    {
        string prefabName = string.Empty;
        string bowName = string.Empty;
        // Hero 1 selects the S_nan prefab and any other value selects S_nv; the bow id picks
        // prefab/bow/bow_<id>.
        if (Mode == 1)
        {
            if (UserData.GetInstance().GetEquipHero() == 1)
            {
                prefabName = "prefab/hero/S_nan";
            }
            else
            {
                prefabName = "prefab/hero/S_nv";
            }

            int i = UserData.GetInstance().GetEquipBow();
            bowName = i.ToString();
        }
        else
        {

            if (GameConfig.GetInstance().PlayerData.EquipHero == 1)
            {
                prefabName = "prefab/hero/S_nan";
            }
            else
            {
                prefabName = "prefab/hero/S_nv";
            }

            int j = GameConfig.GetInstance().PlayerData.EquipBow;
            bowName = j.ToString();
        }

        AvtarInstanceInfo instanceInfo = new AvtarInstanceInfo();
        AvtarInfo avtarinfo = new AvtarInfo();
        instanceInfo.info = avtarinfo;
        // Hero and bow meshes share one dictionary keyed by renderer name, and Dictionary.Add
        // throws if both prefabs use the same renderer name.
        instanceInfo.info.skmr = new Dictionary<string, SkinMeshInfo>();
        // Generate reads this renderer from the root, so it must exist before Generate is called.
        gameObject.AddComponent<SkinnedMeshRenderer>();
        _GetSkinMeshInfo(LoadingManager.GetInstance().GetObject(prefabName) as GameObject, instanceInfo.info);


        //兵器
        string bowPath = "prefab/bow/bow_" + bowName;
        _GetSkinMeshInfo(LoadingManager.GetInstance().GetObject(bowPath) as GameObject, instanceInfo.info);

        // Generate returns the root it was given, so go is this object and the suffix renames it.
        instanceInfo.go = Generate(gameObject, instanceInfo.info.skmr);
        instanceInfo.go.name += "_";

        // The arrow is mounted only after the mesh is built, under the J child of this object's
        // hierarchy.
        EquipBowArrow();
    }

    private void _GetSkinMeshInfo(GameObject prefab, AvtarInfo avtarinfo)
    {
        // Inactive children are included, so hidden parts of the prefab are still collected.
        SkinnedMeshRenderer[] skms = prefab.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        foreach (var item in skms)
        {
            List<string> bonesName = new List<string>();
            for (int i = 0; i < item.bones.Length; i++)
            {
                bonesName.Add(item.bones[i].name);
            }

            SkinMeshInfo info = new SkinMeshInfo
            {
                mesh = item.sharedMesh,
                materials = new List<Material>(),
                bonesName = bonesName
            };

            for (int i = 0; i < item.sharedMaterials.Length; i++)
            {
                // Each material is copied, so the shader change in Generate leaves the prefab's
                // shared materials untouched.
                info.materials.Add(Instantiate(item.sharedMaterials[i]));
            }
            avtarinfo.skmr.Add(item.name, info);
        }
    }


    public GameObject Generate(GameObject root, Dictionary<string, SkinMeshInfo> _skmr)
    {
        List<CombineInstance> combine = new List<CombineInstance>();
        List<Material> materials = new List<Material>();
        List<Transform> bones = new List<Transform>();
        Transform[] ts = root.GetComponentsInChildren<Transform>();

        foreach (var skmr in _skmr)
        {
            // One CombineInstance is made per submesh; with mergeSubMeshes false each stays its
            // own submesh, so the materials, added in the same order, line up one to one.
            for (int j = 0; j < skmr.Value.mesh.subMeshCount; j++)
            {
                CombineInstance c = new CombineInstance();
                c.mesh = skmr.Value.mesh;
                c.subMeshIndex = j;
                combine.Add(c);
            }

            foreach (var item in skmr.Value.bonesName)
            {
                // Each bone name is rebound to the first transform with that name in the root's
                // active hierarchy.
                foreach (Transform t in ts)
                {
                    if (t.name != item) continue;
                    bones.Add(t);
                    break;
                }
            }
            materials.AddRange(skmr.Value.materials);
            // Every material collected so far gets the named shader; materials from earlier passes
            // are set again on later passes.
            foreach (var item in materials)
            {
                item.shader = Shader.Find("自定义/贴图+颜色");
            }
        }

        SkinnedMeshRenderer skinnedRenderer = root.GetComponent<SkinnedMeshRenderer>();
        skinnedRenderer.sharedMesh = new Mesh();
        // useMatrices false combines the meshes in their own space without applying any transform.
        skinnedRenderer.sharedMesh.CombineMeshes(combine.ToArray(), false, false);
        skinnedRenderer.bones = bones.ToArray();
        skinnedRenderer.materials = materials.ToArray();

        return root;
    }

    public void EquipBowArrow()
    {
        MountEquip(myTransform.gameObject, arrowParentName);
    }

    /// <summary>
    /// Mounts a fresh arrow instance under the first child named parentName; if none exists, arrow
    /// stays unset.
    /// </summary>
    public void MountEquip(GameObject root, string parentName)
    {
        Transform[] transformChildrens = root.GetComponentsInChildren<Transform>(true);
        bool isFind = false;
        for (int i = 0; i < transformChildrens.Length; i++)
        {
            if (transformChildrens[i].name == parentName)
            {
                arrowParent = transformChildrens[i];
                string arrowPath = GameConfig.GetInstance().GetShowArrow();
                // Mode 2 shows the player-one arrow instead of the default one.
                if (Mode == 2)
                {
                    arrowPath = GameConfig.GetInstance().GetShowArrowPlayer1();
                }

                arrow = Instantiate(LoadingManager.GetInstance().GetObject(arrowPath)) as GameObject;
                arrow.transform.parent = arrowParent;
                // Resetting local position, rotation and scale makes the arrow sit exactly on the
                // mount point.
                arrow.transform.localPosition = Vector3.zero;
                arrow.transform.localRotation = Quaternion.identity;
                arrow.transform.localScale = Vector3.one;
                isFind = true;
            }
            if (isFind)
            {
                break;
            }
        }
    }

    public IEnumerator ReMountEquip()
    {
        // This is a scaled-time wait; after it the arrow is reattached with its local transform
        // reset, and the whole object, hand included, is deactivated.
        yield return new WaitForSeconds(0.02f);
        arrow.SetActive(true);
        arrow.transform.parent = arrowParent;
        arrow.transform.localPosition = Vector3.zero;
        arrow.transform.localRotation = Quaternion.identity;
        arrow.transform.localScale = Vector3.one;
        this.gameObject.SetActive(false);
    }

    public void ChangeArrow(object data)
    {
        // Only an existing arrow is replaced, and the new one is built from whatever arrow
        // GameConfig now reports.
        if (arrow != null)
        {
            Destroy(arrow);
            arrow = null;
            EquipBowArrow();
        }
    }

    public Vector3 GetZhunxingPos()
    {
        return zhunxingTrans.position;
    }

    public void Idle()
    {
        // Each pose sets one of idle, lakai and she to true and the other two to false.
        if (handAnim)
        {
            handAnim.SetBool("idle", true);
            handAnim.SetBool("lakai", false);
            handAnim.SetBool("she", false);
        }
    }

    public void Shoot()
    {
        if (handAnim)
        {
            //播放射箭声音
            handAnim.SetBool("she", true);
            handAnim.SetBool("idle", false);
            handAnim.SetBool("lakai", false);

            // The sound is requested through the message center rather than played here.
            MicData data = new MicData("fly" , false);
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT",data);
        }

        // Reparenting to this object's parent lets the arrow move on its own while the hand stays
        // put; this runs even when there is no Animator.
        arrow.transform.SetParent(transform.parent);
        isShoot = true;

    }

    public void LaKai()
    {
        if (handAnim)
        {
            handAnim.SetBool("idle", false);
            handAnim.SetBool("she", false);
            handAnim.SetBool("lakai", true);
            //拉弓声音
            MicData data = new MicData("pull", false);
            MSGCenter.GetInstance().RunListener("PLAY_EFFECT", data);
        }
    }

    public void ResetAngle()
    {
        // myTransform and originAngle are set in Start, so this does nothing before Start.
        if (myTransform)
        {
            myTransform.localEulerAngles = originAngle;
        }
    }
}
