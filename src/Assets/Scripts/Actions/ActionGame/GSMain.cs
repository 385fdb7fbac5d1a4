/*
 * Builds a fresh level, then merges its static meshes before handing control to the next game
 * state. Activation tears down what came before (music, gameplay clock, particles, sub-scenes, the
 * old grid). It then creates and initializes a grid for the chosen map and sets up avatars,
 * god-ray objects and the camera. OnUpdate waits two updates and then runs CombiningLogic.
 * CombiningLogic fills one shared dictionary of material-keyed groups per pass, hands it to
 * CombineStatics and clears it before the next pass. Combine moves each group under a new object,
 * hides the sources and gives that object one merged mesh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using P8Core;
using P8Core.AssetBundles;
using P8Core.Scenes;
using P8Core.P8Time;
using P8Core.P8Log;
using P8Core.P8Sound;
public class GSMain : GameState
{
    public GameObject PrefabGrid;
    /// <summary>
    /// Counts down once per OnUpdate. Starting at 2, the first two updates after activation only
    /// decrement it (2 to 1, then 1 to 0), and the third runs the combine. OnDeactive sets it back
    /// to 2, so a later activation waits again.
    /// </summary>
    int _waitingFramesForCombining = 2;
    protected override void OnActive()
    {
        // Stops what ran before this level: music, particles and the gameplay clock, which is
        // reset and left inactive for a later state to turn on.
        SoundServer.SINGLETON.StopMusic();

        GameplayTimeServer.SINGLETON.ResetGamePlayTime();
        GameplayTimeServer.SINGLETON.Active = false;

        ParticlesServer.SINGLETON.StopAllParticles();

        while (Core.SINGLETON.RemoveSubScene()) ;
        // The old grid is destroyed before a new one is created. WaitForPendingFinalizers then
        // blocks until the finalizers already queued by the garbage collector have run.
        Grid.Destroy();
        System.GC.WaitForPendingFinalizers();

        GameObject go = Grid.Create();
        // The new grid is placed under the same parent as this state's object.
        go.transform.parent = transform.parent;

        // The map key comes from the LightBoard config at CHOSEN_MAP. It is stored as the current
        // map name, resolved to a full map name, and both are passed to the grid before avatars
        // are set up against it.
        LevelServer.SINGLETON.CurrentMapName = ConfigServer.SINGLETON.LightBoard[GLOBALS.CHOSEN_MAP];
        string name = ConfigServer.SINGLETON.LightBoard[GLOBALS.CHOSEN_MAP];
        string mapName = LevelServer.SINGLETON.GetMapFullName(name);
        Grid.SINGLETON.Initialize(name, mapName);
        // The ROBBED_PET_TIMES counter restarts at 0 for this level.
        ConfigServer.SINGLETON.LightBoard.SetInt(GLOBALS.ROBBED_PET_TIMES, 0);
        AvatarManager.SINGLETON.InitializeAvatarsForPlayers(Grid.SINGLETON);

        // God rays stay on unless the GOD_RAYS quality setting writes false into this ref value.
        bool godRays = true;
        QualityServer.SINGLETON.Settings.GetBool("GOD_RAYS", ref godRays);


        Color color = UTILS.ColorFromString(ConfigServer.SINGLETON.LightBoard[GLOBALS.GOD_RAYS_COLOR]);
        // Every Shinning object found is switched on or off to match the setting. Only enabled
        // ones, and only with god rays on, take the configured base colour.
        Shinning[] shinnings = FindObjectsOfType(typeof(Shinning)) as Shinning[];
        foreach (Shinning shinning in shinnings)
        {
            shinning.gameObject.SetActive(godRays);
            if (godRays && shinning.enabled)
            {
                shinning.SetBaseColor(color);
            }
        }

        // The camera is set up last, after Player0 and the grid exist.
        GameCamera.SINGLETON.Initialize(AvatarManager.SINGLETON.Player0, Grid.SINGLETON);
        
    }

    protected override void OnDeactive()
    {
        _waitingFramesForCombining = 2;
    }

    public override void OnUpdate()
    {
        // For two updates this only decrements. On the next update it merges the meshes and asks
        // the manager to change state in that same update.
        if (_waitingFramesForCombining != 0)
        {
            _waitingFramesForCombining--;
        }
        else
        {
            CombiningLogic();

            GameStateManager.ChangeState();
        }


    }

    /// <summary>
    /// Runs the merge passes in a fixed order on one dictionary, which is cleared after every
    /// CombineStatics so groups never carry over between passes. Each grouping method keeps only
    /// objects active in the hierarchy. Objects merged in an earlier pass are left inactive, so
    /// later passes skip them.
    /// </summary>
    private void CombiningLogic()
    {

        Dictionary<string, CombinableTupla> statics = new Dictionary<string, CombinableTupla>();
        bool shadows = false;
        // If the quality settings do not write these values, shadows default to off and depth to
        // on.
        QualityServer.SINGLETON.Settings.GetBool("SHADOWS", ref shadows);

        bool depths = true;
        QualityServer.SINGLETON.Settings.GetBool("DEPTH", ref depths);

        // Baking runs ahead of the pass that groups GLOBALS.TAG_BAKED_SHADOW objects.
        if (shadows)
        {
            GenerateShadows();
        }

        // ROOF objects and depth-less ICombinable objects are gathered in the same pass. Their key
        // suffixes differ, so they form separate merged meshes.
        GroupByTag(statics, "ROOF");
        GroupByNoDephtCombinable(statics);
        CombineStatics(statics);
        statics.Clear();
        GroupByTag(statics, "ROOF_SHADOW");
        // Combinables merged in the first pass are now inactive and are skipped here. Those left
        // alone in their group in the first pass are collected again.
        GroupByNoDephtCombinable(statics);
        CombineStatics(statics);
        statics.Clear();

        // With shadows off the dictionary stays empty, and the CombineStatics call below does
        // nothing.
        if(shadows)
        {
            GroupByTag(statics, GLOBALS.TAG_BAKED_SHADOW);
        }
        CombineStatics(statics);
        statics.Clear();


        GroupByTag(statics, GLOBALS.TAG_FLOOR);
        CombineStatics(statics);
        statics.Clear();

        // With depth on, static grid objects are grouped per edge row, per edge column and per
        // interior row. Otherwise every ICombinable is grouped by material alone.
        if(depths)
        {
            GroupStaticsByRows(statics);
        }
        else
        {
            GroupByComponent(statics, typeof(ICombinable));
        }

        CombineStatics(statics);
        statics.Clear();
    }

    private void GenerateShadows()
    {
        BakeShadows[] bakes = FindObjectsOfType(typeof(BakeShadows)) as BakeShadows[];
        foreach (BakeShadows bake in bakes)
        {
            bake.mBake();
        }
    }

    /// <summary>
    /// Collects active ICombinable objects whose HasDepth is false and whose Renderer has a shared
    /// material. Objects without a Renderer or material are skipped. The key is the material name
    /// plus the type name and suffix, e.g. material Stone gives "StoneICombinable No Depht".
    /// </summary>
    private void GroupByNoDephtCombinable(Dictionary<string, CombinableTupla> statics)
    {
        ICombinable[] cs = FindObjectsOfType(typeof(ICombinable)) as ICombinable[];
        foreach (ICombinable c in cs)
        {
            if (c.gameObject.activeInHierarchy)
            {
                if (!c.HasDepth)
                {
                    Material mat = c.GetComponent<Renderer>() != null ? c.GetComponent<Renderer>().sharedMaterial : null;

                    if (mat != null)
                    {
                        string key = mat.name + typeof(ICombinable).Name + " No Depht";
                        if (!statics.ContainsKey(key))
                        {
                            statics.Add(key, new CombinableTupla(mat));
                        }

                        statics[key].Transforms.Add(c.transform);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Groups each found object that is active and has a Renderer with a shared material. The key
    /// is the material name plus ICombinable's type name, e.g. "StoneICombinable", so objects
    /// sharing a material land in one group.
    /// </summary>
    private void GroupByComponent(Dictionary<string, CombinableTupla> statics, Type type)
    {
        MonoBehaviour[] cs = FindObjectsOfType(type) as MonoBehaviour[];
        foreach (MonoBehaviour c in cs)
        {
            GameObject go = c.gameObject;


            if (go && go.gameObject.activeInHierarchy)
            {
                if (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().sharedMaterial != null)
                {

                    Material mat = go.GetComponent<Renderer>().sharedMaterial;

                    string key = mat.name + typeof(ICombinable).Name;
                    if (!statics.ContainsKey(key))
                    {
                        statics.Add(key, new CombinableTupla(mat));
                    }

                    statics[key].Transforms.Add(go.transform);
                }

            }
        }
    }

    /// <summary>
    /// The key is the material name plus the tag, e.g. "StoneROOF", so objects with one material
    /// under one tag form one group. Null, inactive or renderer-less objects are skipped.
    /// </summary>
    private void GroupByTag(Dictionary<string, CombinableTupla> statics, string tag)
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag(tag);

        foreach (GameObject go in gos)
        {
            Material mat = go != null && go.activeInHierarchy && go.GetComponent<Renderer>() != null ? go.GetComponent<Renderer>().sharedMaterial : null;

            if (mat != null)
            {
                if (!statics.ContainsKey(mat.name + tag))
                {
                    statics.Add(mat.name + tag, new CombinableTupla(mat));
                }

                statics[mat.name + tag].Transforms.Add(go.transform);
            }
        }
    }

    /// <summary>
    /// Gathers static objects from the grid model in five sweeps: the MinRowLimit row and the
    /// MaxRowLimit row across all columns; the MinColLimit and MaxColLimit columns for rows 1 to
    /// Rows-2; then interior cells with row 1 to Rows-2 and column 1 to Cols-2. An object counts
    /// only if its GridSetter reports IsStatic and its Renderer is enabled. Edge sweeps key by
    /// material plus "_R" and the row, or "_C" and the column. For example, a Stone object found in
    /// the column sweep at column 5 gets "Stone_C5", so each edge line yields one mesh per
    /// material.
    /// </summary>
    private void GroupStaticsByRows(Dictionary<string, CombinableTupla> statics)
    {

        for (int col = 0; col < Grid.SINGLETON.Cols; col++)
        {
            int row = Grid.Model.MinRowLimit;

            // Only occupied cells are read, and every object a cell holds is checked.
            if (Grid.Model.IsBusy(col, row))
            {
                GridTile tile = Grid.Model[col, row];

                for (int i = 0; i < tile.Count; i++)
                {
                    Transform t = tile[i].transform;

                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        GridSetter setter = t.GetComponent<GridSetter>();

                        if (setter != null && setter.IsStatic)
                        {
                            if (t.GetComponent<Renderer>() != null && t.GetComponent<Renderer>().enabled)
                            {
                                Material mat = t.GetComponent<Renderer>().sharedMaterial;
                                string key = mat.name + "_R" + row;

                                if (!statics.ContainsKey(key))
                                {
                                    statics.Add(key, new CombinableTupla(mat));
                                }

                                statics[key].Transforms.Add(t);
                            }
                        }

                    }
                }
            }
        }

        for (int col = 0; col < Grid.SINGLETON.Cols; col++)
        {

            int row = Grid.Model.MaxRowLimit;

            if (Grid.Model.IsBusy(col, row))
            {
                GridTile tile = Grid.Model[col, row];

                for (int i = 0; i < tile.Count; i++)
                {
                    Transform t = tile[i].transform;
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        GridSetter setter = t.GetComponent<GridSetter>();

                        if (setter != null && t.GetComponent<Renderer>() != null && t.GetComponent<Renderer>().enabled)
                        {
                            if (setter.IsStatic)
                            {
                                Material mat = t.GetComponent<Renderer>().sharedMaterial;
                                string key = mat.name + "_R" + row;

                                if (!statics.ContainsKey(key))
                                {
                                    statics.Add(key, new CombinableTupla(mat));
                                }

                                statics[key].Transforms.Add(t);
                            }
                        }

                    }
                }
            }
        }
        // The column sweeps cover rows 1 to Rows-2 only.
        for (int row = 1; row < Grid.SINGLETON.Rows - 1; row++)
        {

            int col = Grid.Model.MinColLimit;

            if (Grid.Model.IsBusy(col, row))
            {
                GridTile tile = Grid.Model[col, row];

                for (int i = 0; i < tile.Count; i++)
                {
                    Transform t = tile[i].transform;

                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        GridSetter setter = t.GetComponent<GridSetter>();

                        if (setter != null && t.GetComponent<Renderer>() != null && t.GetComponent<Renderer>().enabled)
                        {
                            if (setter.IsStatic)
                            {
                                Material mat = t.GetComponent<Renderer>().sharedMaterial;
                                string key = mat.name + "_C" + col;

                                if (!statics.ContainsKey(key))
                                {
                                    statics.Add(key, new CombinableTupla(mat));
                                }

                                statics[key].Transforms.Add(t);
                            }
                        }

                    }
                }
            }
        }
        for (int row = 1; row < Grid.SINGLETON.Rows - 1; row++)
        {

            int col = Grid.Model.MaxColLimit;

            if (Grid.Model.IsBusy(col, row))
            {
                GridTile tile = Grid.Model[col, row];

                for (int i = 0; i < tile.Count; i++)
                {
                    Transform t = tile[i].transform;

                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        GridSetter setter = t.GetComponent<GridSetter>();

                        if (setter != null && t.GetComponent<Renderer>() != null && t.GetComponent<Renderer>().enabled)
                        {
                            if (setter.IsStatic)
                            {
                                Material mat = t.GetComponent<Renderer>().sharedMaterial;
                                string key = mat.name + "_C" + col;

                                if (!statics.ContainsKey(key))
                                {
                                    statics.Add(key, new CombinableTupla(mat));
                                }

                                statics[key].Transforms.Add(t);
                            }
                        }

                    }
                }
            }
        }

        // In interior cells, a static object's own mesh goes under material + "-ROW-" + row, and
        // each active child with an enabled renderer goes under material + row. For example,
        // parent Wall with child Trim in row 3 give "Wall-ROW-3" and "Trim3". If the parent has no
        // usable material, only its children are grouped.
        for (int row = 1; row < Grid.SINGLETON.Rows - 1; row++)
        {
            int rLoc = row;
            for (int col = 1; col < Grid.SINGLETON.Cols - 1; col++)
            {
                int cLoc = col;
                if (Grid.Model.IsBusy(cLoc, rLoc))
                {
                    GridTile tile = Grid.Model[cLoc, rLoc];

                    for (int i = 0; i < tile.Count; i++)
                    {
                        Transform t = tile[i].transform;

                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            GridSetter setter = t.GetComponent<GridSetter>();

                            if (setter != null)
                            {
                                if (setter.IsStatic)
                                {
                                    Material mat = t.GetComponent<Renderer>() != null && t.GetComponent<Renderer>().enabled ? t.GetComponent<Renderer>().sharedMaterial : null;

                                    if (mat != null)
                                    {
                                        //rows
                                        string matName = mat.name + "-ROW-" + rLoc.ToString();
                                        if (!statics.ContainsKey(matName))
                                        {
                                            statics.Add(matName, new CombinableTupla(mat));
                                        }

                                        int childCount = t.childCount;
                                        // Children are visited last to first. The check is
                                        // activeSelf, so a child counts when its own active flag
                                        // is on.
                                        for (int cr = childCount - 1; cr >= 0; cr--)
                                        {
                                            Transform tc = t.GetChild(cr);
                                            if (tc && tc.gameObject.activeSelf)
                                            {
                                                mat = tc.GetComponent<Renderer>() != null && tc.GetComponent<Renderer>().enabled ? tc.GetComponent<Renderer>().sharedMaterial : null;

                                                if (mat != null)
                                                {
                                                    //rows
                                                    string childMatName = mat.name + rLoc.ToString();
                                                    if (!statics.ContainsKey(childMatName))
                                                    {
                                                        statics.Add(childMatName, new CombinableTupla(mat));
                                                    }

                                                    statics[childMatName].Transforms.Add(tc);
                                                }
                                            }

                                        }


                                        // The parent and its children sit under different keys, so
                                        // they become parts of separate merged meshes, each moved
                                        // by Combine under its own group object.
                                        statics[matName].Transforms.Add(t);
                                    }
                                    else
                                    {
                                        int childCount = t.childCount;
                                        for (int cr = childCount - 1; cr >= 0; cr--)
                                        {
                                            Transform tc = t.GetChild(cr);
                                            if (tc && tc.gameObject.activeSelf)
                                            {
                                                mat = tc.GetComponent<Renderer>() != null && tc.GetComponent<Renderer>().enabled ? tc.GetComponent<Renderer>().sharedMaterial : null;

                                                if (mat != null)
                                                {
                                                    //rows
                                                    string matName = mat.name + rLoc.ToString();
                                                    if (!statics.ContainsKey(matName))
                                                    {
                                                        statics.Add(matName, new CombinableTupla(mat));
                                                    }

                                                    statics[matName].Transforms.Add(tc);
                                                }
                                            }

                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Builds one merged object, named "GameObject-" plus the key, for each group with at least two
    /// transforms; single-member groups keep their original object. The new object sits at the
    /// world origin while Combine bakes world matrices into its mesh. It is parented to the grid
    /// only afterwards, and assigning Transform.parent keeps its world pose, so the mesh stays
    /// where the sources were.
    /// </summary>
    void CombineStatics(Dictionary<string, CombinableTupla> statics)
    {
        foreach (KeyValuePair<string, CombinableTupla> kv in statics)
        {
            if (kv.Value.Transforms.Count > 1)
            {
                GameObject go = new GameObject("GameObject-" + kv.Key);
                go.transform.localPosition = new Vector3(0, 0, 0);
                Combine(go.transform, kv.Value.Material, kv.Value.Transforms, false);
                go.transform.parent = Grid.SINGLETON.transform;
            }
        }
    }
    /// <summary>
    /// Returns at once for zero or one transform. Otherwise it moves every transform under parent
    /// and takes each source MeshFilter, from the listed transforms or, with lookupChildren, from
    /// everything under parent. It records each filter's shared mesh with its local-to-world matrix
    /// and deactivates that source so only the merged mesh renders. Null or inactive filters leave
    /// empty slots, which FindAll drops before CombineMeshes merges submeshes and applies the
    /// matrices.
    /// </summary>
    void Combine(Transform parent, Material material, List<Transform> transforms, bool lookupChildren, bool destroyAfterCombine = false)
    {
        if (transforms.Count <= 1)
        {
            return;
        }

        GameObject go = parent.gameObject;
        foreach (Transform o in transforms)
        {
            // Moving the transforms comes first, so with lookupChildren the search under parent
            // sees every source.
            o.parent = go.transform;
        }
        Transform t = go.transform;

        MeshFilter[] filters = null;

        if (lookupChildren)
        {
            filters = t.GetComponentsInChildren<MeshFilter>();
        }
        else
        {
            filters = new MeshFilter[transforms.Count];
            for (int i = 0; i < transforms.Count; ++i)
            {
                filters[i] = transforms[i].GetComponent<MeshFilter>();
            }
        }

        CombineInstance[] combine = new CombineInstance[filters.Length];

        GameObject[] gos = new GameObject[filters.Length];

        for (int i = 0; i < filters.Length; ++i)
        {
            if (filters[i] != null && filters[i].gameObject != null && filters[i].gameObject.activeSelf)
            {
                combine[i].mesh = filters[i].sharedMesh;
                combine[i].transform = filters[i].transform.localToWorldMatrix;
                filters[i].gameObject.SetActive(false);
                gos[i] = filters[i].gameObject;
            }
        }

        MeshFilter filter0 = t.GetComponent<MeshFilter>();
        if (filter0 == null)
        {
            filter0 = t.gameObject.AddComponent<MeshFilter>();
        }

        // An existing MeshRenderer keeps its own material; the given material is set only on a
        // renderer added here.
        MeshRenderer renderer = t.GetComponent<MeshRenderer>();
        if (renderer == null)
        {
            renderer = t.gameObject.AddComponent<MeshRenderer>();

            renderer.sharedMaterial = material;
        }

        // A new Mesh is assigned first, so CombineMeshes writes into a fresh mesh and not one
        // already on the object.
        filter0.mesh = new Mesh();

        filter0.sharedMesh.CombineMeshes(System.Array.FindAll(combine, c => c.mesh != null), true, true);

        t.gameObject.SetActive(true);

        // CombineStatics passes false, so the hidden sources stay in the scene as inactive
        // children of the merged object.
        if (destroyAfterCombine)
        {
            for (int i = 0; i < gos.Length; i++)
            {
                if (gos[i] != null)
                {
                    UnityEngine.Object.Destroy(gos[i]);
                }
            }
        }
    }

    /// <summary>
    /// Holds one group: the material from the first object that created its key, which the merged
    /// renderer gets, and the transforms that share it.
    /// </summary>
    class CombinableTupla
    {
        public Material Material;
        public List<Transform> Transforms = new List<Transform>();

        public CombinableTupla(Material mat)
        {
            Material = mat;
        }
    }

}
