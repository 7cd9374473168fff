/*
 * Runs one round of a tile-crushing game. A pool of 75 tiles shows a 15-row window of a 100-row
 * color grid built at round start, and as the player moves forward along z, the row furthest
 * behind is recycled to the front. The public PuntiPlus and PuntiMinus take a crushed tile, update
 * score and streak, and show pooled popups. FixedUpdate shows the score, plays a sound every 1000
 * points and drives the recycling, while Update moves the player, ends the round past stopPosition
 * and starts periodic pulses of the reference color. GameStart needs the pools and tools that
 * Start creates.
 */
using UnityEngine;
using System.Collections;

public class sc_mainframe_tile_crush : MonoBehaviour {

    public GameObject mainframeJam;
    private sc_mainframe_pierrot mainframeJamS;

    /// <summary>
    /// punti is the displayed score; bonus is the streak multiplier used by PuntiPlus.
    /// </summary>
    public int punti; public int bonus;

    public int tileMalas; public int tileBuenas;

    public GameObject popupScrittaPuntiPlus;
    private GameObject[] puntiPlusPool;

    public GameObject popupScrittaPuntiMinus;
    private GameObject[] puntiMinusPool;
    /// <summary>
    /// Next popup to reuse in each 30-entry ring; wrapping to 0 means a 31st popup reuses the first
    /// even if it is still showing.
    /// </summary>
    private int poolIdMinus, poolIdPlus;

    public GameObject player;
    private Vector3 playerPosIniziale;


    public Transform tileCluster;
    public float playerSpeed;
    public float stopPosition;

    private GameObject state_machine;
    
    public GameObject mattonellaRef;
    public GameObject prefabMattonella;
    public GameObject puntiObj;

    public Material[] mat;
    public Material matExplosion;

    public GameObject bonus1000;
    public GameObject changeColorSound;

    public Transform refRotation;
    private sc_tools toolz;

    public Texture textureCrush;
    public Texture texturePanic;
    public Texture textureNormal;
    public Texture textureExplode;

    public Material pavi;
    public Texture paviNormal;
    public Texture paviPanic;
    public Texture pauseTex;
    /// <summary>
    /// Keeps the PaviPulsa loop running; both color pickers clear it.
    /// </summary>
    private bool paviPulsa; 

    private tk2dTextMesh tk2Punti;
    private sc_panic_sound panicSound_sc;

    private GameObject[] tilePool;
    /// <summary>
    /// soglia is the player z past which a row is recycled; lineFromMove is the pool row (0–14) to
    /// move, and lineToMove is the grid row it will show.
    /// </summary>
    private float soglia;
    private int lineToMove, lineFromMove;

    /// <summary>
    /// Color ids for the whole track: the first index is the row and the tile's z, and the second
    /// is the column and its x.
    /// </summary>
    private int[,] tileArray;
    /// <summary>
    /// Score at which the bonus sound next plays.
    /// </summary>
    private int bonusNow;
    private int pauseButtonDimension;
    /// <summary>
    /// The color pickers use this as a loop flag; ChangeColor sets it so that Update restarts
    /// ChangeColor.
    /// </summary>
    private bool cambia;
    public int mattonellaRefColorId;
    private bool playing;
    private float tChange;
    public int versionID;
    private int[] colorLinea;
    private int[] colorLineaRipetizioni;

    /// <summary>
    /// Shows the popup text children and all tiles; DisattivaPool hides the same renderers, so a
    /// pause keeps objects in place but invisible.
    /// </summary>
    private void AttivaPool()
    {
        for (int i = 0; i < puntiMinusPool.Length; i++)
        {
            puntiMinusPool[i].transform.GetChild(0).gameObject.renderer.enabled = true;
        }
        for (int i = 0; i < puntiPlusPool.Length; i++)
        {
            puntiPlusPool[i].transform.GetChild(0).gameObject.renderer.enabled = true;
        }
        for (int i = 0; i < tilePool.Length; i++ )
        {
            tilePool[i].renderer.enabled = true;
        }
    }
    private void DisattivaPool()
    {
        for (int i = 0; i < puntiMinusPool.Length; i++)
        {
            puntiMinusPool[i].transform.GetChild(0).gameObject.renderer.enabled = false;
        }
        for (int i = 0; i < puntiPlusPool.Length; i++)
        {
            puntiPlusPool[i].transform.GetChild(0).gameObject.renderer.enabled = false;
        }
        for (int i = 0; i < tilePool.Length; i++)
        {
            tilePool[i].renderer.enabled = false;
        }
    }
    void Start()
    {
        mainframeJamS = mainframeJam.GetComponent<sc_mainframe_pierrot>();
        tk2Punti = puntiObj.GetComponent<tk2dTextMesh>();
        panicSound_sc = refRotation.GetComponent<sc_panic_sound>();

        puntiMinusPool = new GameObject[30];
        puntiPlusPool = new GameObject[30];

        tilePool = new GameObject[75];  //creo 15 righe da 5

        // Tiles and popups are created once and parked far off screen.
        for (int i = 0; i < tilePool.Length; i++)
        {
            tilePool[i] = Instantiate(prefabMattonella, new Vector3(400.0f, 400.0f, 400.0f), refRotation.rotation) as GameObject;
        }

        //colonna 5 riga
        tileArray = new int[100, 5];
 
        for (int i = 0; i < puntiMinusPool.Length; i++)
        {
            puntiMinusPool[i] = Instantiate(popupScrittaPuntiMinus, new Vector3(1000.0f, 1000.0f, 1000.0f), Quaternion.identity) as GameObject;
            puntiPlusPool[i] = Instantiate(popupScrittaPuntiPlus, new Vector3(1000.0f, 1000.0f, 1000.0f), Quaternion.identity) as GameObject;
        }

        bonusNow = 1000;
        pavi.mainTexture = paviNormal; 
        // The floor texture repeats once across when versionID is 2 and five times otherwise, and
        // 25 times along the track.
        if(versionID == 2)
        { pavi.mainTextureScale = new Vector2(1.0f, 25.0f); }
        else
        { pavi.mainTextureScale = new Vector2(5.0f, 25.0f); }
        matExplosion.mainTexture = textureExplode;

        state_machine = GameObject.Find("_state_machine_tile_crush");

        GameObject z = GameObject.Find("ztools");
        toolz = z.GetComponent<sc_tools>();
        // The pause button is a square of one twentieth of the screen width, for example 40 pixels
        // on an 800-pixel screen.
        pauseButtonDimension = Screen.width / 20;
        playerPosIniziale = player.transform.position;
    }
    private void OnGUI() 
    {
        // The button is only evaluated while playing, so otherwise it is neither drawn nor
        // clickable.
        if (playing == true && GUI.Button(new Rect(2, 2, pauseButtonDimension, pauseButtonDimension), pauseTex)) 
        {
            state_machine.GetComponent<sc_state_machine_tile_crush>().stato = 2000;    //pausa
            Pause();
        }
    }
    public void GameStart()
    {
        AttivaPool();
        gameObject.GetComponent<sc_mattonelle_boss>().enabled = true;
        player.transform.position = playerPosIniziale;
        toolz.DisattivaButtonBoss();
        if (toolz.musicOn == true)
        {
            gameObject.audio.Stop();
            gameObject.audio.Play();
        }
        punti = 0; tileMalas = 0; tileBuenas = 0;
        bonus = 1;
        bonusNow = 1000;
        PiazzaMattonelleLine();
        CambiaMattonelleInizio();
        // The first panic comes 5 to 10 seconds later, because the integer Random.Range(0, 6)
        // yields 0 to 5.
        tChange = Time.time + 5.0f + Random.Range(0, 6);
        playing = true;
        // Rows 0–14 are already placed, so the first recycle comes once the player passes z 8.
        soglia = 8.0f; lineFromMove = 0; lineToMove = 15;
    }
    public void Pause()
    {
        playing = false;
        DisattivaPool();
        gameObject.GetComponent<sc_mattonelle_boss>().enabled = false;
        gameObject.audio.Pause();
        refRotation.audio.Pause();
        toolz.AttivaButtonBoss();
        // Zero time scale freezes movement, FixedUpdate and the WaitForSeconds coroutines until
        // PauseExit sets it back to 1.
        Time.timeScale = 0.0f;
    }
    public void PauseExit()
    {
        Debug.Log("ExitG PAUSE");
        playing = true;
        Time.timeScale = 1.0f;
        AttivaPool();
        gameObject.GetComponent<sc_mattonelle_boss>().enabled = true;
        if (toolz.musicOn == true) gameObject.audio.Play();

        refRotation.audio.Play();
        toolz.DisattivaButtonBoss();
    }
    public void GameStop()
    {
        gameObject.GetComponent<sc_mattonelle_boss>().enabled = false;
        toolz.AttivaButtonBoss();
        refRotation.audio.Stop();
        DisattivaPool();
        playing = false;
    }
    public void GameOver()
    {
        gameObject.GetComponent<sc_mattonelle_boss>().enabled = false;
        toolz.AttivaButtonBoss();
        // Unlike GameStop, this reports the end to the state machine and resets the player
        // position.
        state_machine.GetComponent<sc_state_machine_tile_crush>().stato = 5000;
        player.transform.position = playerPosIniziale;
        playing = false;
        refRotation.audio.Stop();
        DisattivaPool();
    }
    void Update()
    {
        if (playing == true)
        {
            // Moves playerSpeed units per second along z; crossing stopPosition ends the round.
            player.transform.position = player.transform.position + new Vector3(0.0f, 0.0f, playerSpeed * Time.deltaTime);
            if (player.transform.position.z > stopPosition)
            {
                GameOver();
            }
            if (tChange < Time.time)
            {
                panicSound_sc.StartPanic();
                tChange = Time.time + 5.0f + Random.Range(0, 6);
                paviPulsa = true;
                StartCoroutine(PaviPulsa());
            }
            
            // cambia is only set here by ChangeColor after its 4-second wait, so once running the
            // random reference change repeats every 4 seconds.
            if (cambia == true)
            {
                StartCoroutine(ChangeColor());
                cambia = false;
            }
        }
    }
    void FixedUpdate()
    {
        tk2Punti.text = punti.ToString();

        // Only one threshold is passed per step, so a jump over several thousands plays the sound
        // over several steps.
        if (punti >= bonusNow)
        {
            bonusNow += 1000;
            bonus1000.audio.Play();
        }

        if (player.transform.position.z > soglia & lineToMove < 100)   //passa a inserimento mattonelle dinamico
        {
            for (int i = 0; i < 5; i++)
            {
                // Pool row lineFromMove owns tiles lineFromMove*5 to +4. For example, the first
                // recycle moves tiles 0–4 to z 15 with grid row 15's colors, and after row 99
                // recycling stops.
                tilePool[(lineFromMove * 5) + i].transform.position = new Vector3(i, 0.0f, lineToMove);
                tilePool[(lineFromMove * 5) + i].renderer.material = mat[(tileArray[lineToMove, i])];
                tilePool[(lineFromMove * 5) + i].GetComponent<sc_mattonella_normal>().colorId = (tileArray[lineToMove, i]);
            }

            soglia = soglia + 1.0f;
            lineFromMove++;
            lineToMove++;
            
            // Cycles through the 15 pool rows, so the reused row is the one furthest behind.
            if (lineFromMove >= 15)
            { lineFromMove = 0; }
        }

        // Runs on every physics step while the score is above 1000.
        if(punti > 1000)
        {
            mainframeJamS.MiRipiglio();
        }
    }
    /// <summary>
    /// Picks a reference color different from the current one by redrawing, so mat needs at least
    /// two entries or the loop never ends. Because tiles share these materials, every tile of the
    /// chosen color shows the crush texture.
    /// </summary>
    public void CambiaMattonelle()
    {
        paviPulsa = false;
        for (int i = 0; i < mat.Length; i++)
        {
            mat[i].mainTexture = textureNormal;
        }
        Instantiate(changeColorSound, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        int mattonellaRefColorIdOld = mattonellaRefColorId;
        cambia = true;
        while (cambia == true)
        {
            mattonellaRefColorId = Random.Range(0, mat.Length);
            if (mattonellaRefColorIdOld != mattonellaRefColorId)
            { 
                cambia = false; 
            }

        }
        mattonellaRef.renderer.material = mat[mattonellaRefColorId];
        mat[mattonellaRefColorId].mainTexture = textureCrush;
    }
    /// <summary>
    /// Same as CambiaMattonelle but without the sound; GameStart uses it.
    /// </summary>
    public void CambiaMattonelleInizio()
    {
        paviPulsa = false;
        for (int i = 0; i < mat.Length; i++)
        {
            mat[i].mainTexture = textureNormal;
        }

        int mattonellaRefColorIdOld = mattonellaRefColorId;
        cambia = true;
        while (cambia == true)
        {
            mattonellaRefColorId = Random.Range(0, mat.Length);
            if (mattonellaRefColorIdOld != mattonellaRefColorId)
            {
                cambia = false; 
            }
        }
        mattonellaRef.renderer.material = mat[mattonellaRefColorId];
        mat[mattonellaRefColorId].mainTexture = textureCrush;
    }
    /// <summary>
    /// The flag is checked once per 0.4-second cycle, so after it is cleared the loop may still
    /// write panic and then crush once more, ending on crush.
    /// </summary>
    private IEnumerator PaviPulsa()
    {
        while (paviPulsa == true)
        {
            yield return new WaitForSeconds(0.2f);
            mat[mattonellaRefColorId].mainTexture = texturePanic;
            yield return new WaitForSeconds(0.2f);
            mat[mattonellaRefColorId].mainTexture = textureCrush;
        }
    }
    /// <summary>
    /// Fills all 100 grid rows and places rows 0–14 under tileCluster at x = column and z = row.
    /// Each column keeps its color and counts repeats, and neighbours may swap when both have
    /// repeated enough.
    /// </summary>
    private void PiazzaMattonelleLine() //piazza in prima posizione per tutti e solo linea
    {
        colorLinea = new int[6];
        colorLineaRipetizioni = new int[6];

        // Swaps only involve columns 0–4, so entry 5 never moves and every row is a permutation of
        // colors 0–4.
        for (int ii = 0; ii < 6; ii++)
        {
            colorLinea[ii] = ii;
        }

        for (int i = 0; i < 100; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                //ipotizza che altri su due non ci possano essere
                if (colorLineaRipetizioni[j] > 1 & j < 4)    //4 limite col minus uno j 
                {
                    int tileAdjacentIndex = j + 1;
                    if (tileAdjacentIndex < 5)
                    {
                        // The counts reach 4 after rows 0–3, so row 4 is the first where any swap
                        // can happen; a swap resets both counts to 0.
                        if (colorLineaRipetizioni[tileAdjacentIndex] > 3)
                        {
                            // Random.Range(0, 3) gives 0, 1 or 2, so the swap happens two times in
                            // three.
                            int randomAzioneID = Random.Range(0, 3);
                            if (randomAzioneID > 0)
                            {
                                int tileAdjacentColorSave = colorLinea[tileAdjacentIndex];
                                colorLinea[tileAdjacentIndex] = colorLinea[j];
                                colorLinea[j] = tileAdjacentColorSave;
                                colorLineaRipetizioni[tileAdjacentIndex] = 0;
                                colorLineaRipetizioni[j] = 0;
                            }
                        }
                    }
                }
                colorLineaRipetizioni[j] += 1;

                tileArray[i,j] = colorLinea[j];
                
                if (i < 15)
                {
                    tilePool[(i * 5) + j].transform.position = new Vector3(j, 0.0f, i);
                    tilePool[(i * 5) + j].renderer.material = mat[colorLinea[j]];
                    tilePool[(i*5)+j].GetComponent<sc_mattonella_normal>().colorId = colorLinea[j];
                    tilePool[(i*5)+j].transform.parent = tileCluster;
                }
            }
        }
    }
    /// <summary>
    /// Any color may come up again here, and the crush texture is left as it is.
    /// </summary>
    private IEnumerator ChangeColor()
    {
        mattonellaRefColorId = Random.Range(0, mat.Length);
        mattonellaRef.renderer.material = mat[mattonellaRefColorId];
        yield return new WaitForSeconds(4.0f);
        cambia = true;
    }
    /// <summary>
    /// Takes 100 points, so the score can go negative, and the streak restarts at 1.
    /// </summary>
    public void PuntiMinus(GameObject mattonellaSchiacciata)  //punti sbagliata
    {
        tileMalas += 1;
        punti -= 100;
        bonus = 1;
        puntiMinusPool[poolIdMinus].transform.position = mattonellaSchiacciata.transform.position;
        puntiMinusPool[poolIdMinus].transform.GetComponentInChildren<tk2dTextMesh>().text = "-100";
        puntiMinusPool[poolIdMinus].GetComponent<sc_popup_scaleup>().PopUp();
        puntiMinusPool[poolIdMinus].audio.Play();
        poolIdMinus++;
        if (poolIdMinus >= puntiMinusPool.Length){ poolIdMinus = 0; }

        // The shared material is saved first so TileExplodeMat can restore it.
        StartCoroutine(TileExplodeMat(mattonellaSchiacciata, mattonellaSchiacciata.renderer.sharedMaterial));
        //per mattonella explode cambi il materiale e la texture in explode per 2 seczzoni
    }
    public void PuntiPlus(GameObject mattonellaSchiacciata)
    {
        tileBuenas += 1;
        // Pays 10 times the streak and then grows it, so three right tiles give 10, 20 and 30, 60
        // in all.
        int puntus = 10 * bonus;
        punti += puntus;
        bonus += 1;
        puntiPlusPool[poolIdPlus].transform.position = mattonellaSchiacciata.transform.position;
        puntiPlusPool[poolIdPlus].transform.GetComponentInChildren<tk2dTextMesh>().text = ("+" + puntus.ToString());
        puntiPlusPool[poolIdPlus].GetComponent<sc_popup_scaleup>().PopUp();
        puntiPlusPool[poolIdPlus].audio.Play();
        poolIdPlus++;
        if (poolIdPlus >= puntiPlusPool.Length) { poolIdPlus = 0; }
    }
    /// <summary>
    /// The explosion lasts 2 scaled seconds, so a pause lengthens it.
    /// </summary>
    private IEnumerator TileExplodeMat(GameObject mattunz, Material oldMat)
    {
        mattunz.renderer.material = matExplosion;
        yield return new WaitForSeconds(2.0f);
        mattunz.renderer.material = oldMat;
    }
}
