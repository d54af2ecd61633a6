/*
 * Lets the local player paint on an in-game canvas texture and mirrors that texture to other
 * clients. Only the instance whose PhotonView is owned locally runs Awake and Update. Each frame
 * it raycasts from the centre of DrawCam onto a surface tagged Plane, turns the hit UV into a
 * pixel and applies the current BrushType while a long press is active. The line, box and circle
 * tools redraw a preview whose overwritten pixels are kept in Points and restored on every cursor
 * move. Releasing the press saves a snapshot for Undo and Redo, and the canvas is periodically
 * sent as a PNG by RPC for remote instances to load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class Draw : MonoBehaviour
{
    public Player p;
    public typeGame gameType;

    /// <summary>
    /// Seconds accumulated by Update; nextTimeUpdate holds the value of time at which the next PNG
    /// broadcast is due.
    /// </summary>
    public float time;
    float nextTimeUpdate;

    /// <summary>
    /// The most recent PNG encoding of textureNew that was sent to the other clients.
    /// </summary>
    public byte[] Pics;
    public bool canVote;

    public GameObject moneta;

    public Animator animBody;
    public PhotonView pview;
    public Camera DrawCam;
    public Animator anim_hand;
    public LayerMask lmask;
    public Texture2D textureNew; 
    public Color color;
    private Color click_color;
    private bool isDraw;
    private bool isErase;
    public bool canPaint;

    private int ImageX;
    private int ImageY;
    private Color[] pixels;
    private int Tool;
    /// <summary>
    /// Thickness in pixels, used for the eraser square and for the width of the box edges.
    /// </summary>
    public int Tool_Size;
    public bool hiQualityBrush;
    public BrushType Type;
    public int sizeX;
    public int sizeY;
    private int brushSizeX1 = 48;
    private int brushSizeX4 = 96;
    public int brushSize = 24;
    private int brushSizeXbrushSize = 576;
    /// <summary>
    /// In low-quality mode, how many line steps DrawLine passes before it stamps a pixel; 0 means
    /// every step is stamped.
    /// </summary>
    private int brushSizeDiv4 = 6;
    public int Spray_Speed;
    private Vector2 First_Pos;
    private Vector2 Last_Pos;
    public GameObject[] Tool_Objects;

    public AudioClip fxFill;
    public AudioClip fxBomb;
    public AudioClip fxUndoRedo;

    #region line_data

    [System.Serializable]
    public class Saved_PointsClass
    {
        public List<PointClass> Points;
    }

    /// <summary>
    /// One touched pixel: its coordinates and the colour it had before a shape preview overwrote
    /// it, so that Undo_Points can put it back.
    /// </summary>
    [System.Serializable]
    public class PointClass
    {
        public Color pr_color;
        public Color nx_color;
        public int pos_x;
        public int pos_y;
    }

    #endregion

    #region update_variables

    RaycastHit hit;
    public float Timer = 0.005f;
    /// <summary>
    /// Fill cooldown in seconds; Update counts it down while it is positive, and the fill tool
    /// fires only once it is below zero.
    /// </summary>
    public float Timer_One;
    private float gameTimer;

    float pressTime;
    bool first;
    bool slide;
    Vector2 firstPress;

    float nextTextUpdt;
    public bool isCanAcivate = true;
    bool wantUpdateText;

    #endregion

    #region list

    /// <summary>
    /// Pixels changed by the current line, box or circle preview, in the order they were written;
    /// clearing this on release makes the shape permanent.
    /// </summary>
    public List<PointClass> Points = new List<PointClass>();
    /// <summary>
    /// Snapshot history, oldest first, capped at 20 entries; each snapshot stores the canvas pixels
    /// in reversed order.
    /// </summary>
    public List<Texture2D> savedTextures = new List<Texture2D>();

    /// <summary>
    /// How many snapshots Undo has stepped back from the newest one; 0 means the newest snapshot is
    /// shown.
    /// </summary>
    int history_id = 0;

#endregion

    /// <summary>
    /// Builds the owner's canvas, seeds the history with one snapshot and sets the brush defaults;
    /// remote instances keep no canvas of their own until a sync RPC arrives.
    /// </summary>
    private void Awake()
    {
        if (!pview.isMine)
        {
            return;
        }
        textureNew = new Texture2D(sizeX, sizeY, TextureFormat.RGB24, false);
        textureNew.filterMode = FilterMode.Point;
        // ImageX and ImageY are still 0 here, so the white fill starts at pixel (0, 0).
        textureNew.FloodFillArea(ImageX, ImageY, Color.white);
        textureNew.Apply();
        // Without this first snapshot, Undo would have no blank state to return to.
        SaveImage();

        brushSizeX1 = brushSize * 2;
        brushSizeXbrushSize = brushSize * brushSize;
        brushSizeX4 = brushSizeXbrushSize*4;

        // Overrides the brush values just computed with a 1-pixel brush.
        SetBrushSize(1f);
    }

    /// <summary>
    /// Truncates the size and derives the cached brush values; for example, size 8.7 gives
    /// brushSize 8, brushSizeXbrushSize 64, brushSizeX4 256 and, in low-quality mode, brushSizeDiv4
    /// 2, so DrawLine stamps every third step.
    /// </summary>
    public void SetBrushSize(float size)
    {
        brushSize = (int)size;
        brushSizeX1 = brushSize * 2;
        brushSizeXbrushSize = brushSize * brushSize;
        brushSizeX4 = brushSizeXbrushSize * 4;

        if (hiQualityBrush)
            brushSizeDiv4 = 0;
        else
            brushSizeDiv4 = brushSize/4;
    }

    /// <summary>
    /// Refills the canvas with white from the last hit pixel and records the result as a new undo
    /// snapshot.
    /// </summary>
    public void ResetImage()
    {
        textureNew.FloodFillArea(ImageX, ImageY, Color.white);
        textureNew.Apply();
        SaveImage();
    }

    /// <summary>
    /// Records the pixel's colour before a shape tool paints over it; nx_color is left unset.
    /// </summary>
    void Add_Point(int _x, int _y, Color pr_c)
    {
        PointClass Point = new PointClass();

        Point.pr_color = pr_c;

        Point.pos_x = _x;
        Point.pos_y = _y;

        Points.Add(Point);
    }

    /// <summary>
    /// Puts back every pixel recorded since the last clear, which erases the previous shape
    /// preview, then empties the list so the next preview starts fresh.
    /// </summary>
    void Undo_Points()
    {
        for (int i = Points.Count - 1; i >= 0; i--)    // backwards: a pixel recorded twice gets its first colour
        {
            textureNew.SetPixel(Points[i].pos_x, Points[i].pos_y, Points[i].pr_color);
        }

        textureNew.Apply();

        Points.Clear();
    }

    /// <summary>
    /// Set whenever the ray misses the canvas or no stroke is active, so the next drawn frame does
    /// not join the new point to a stale one.
    /// </summary>
    private bool wentOutside;
    private Vector2 lp;
    private Vector2 pixelUV;
    private Vector2 pixelUVOld;
    private Vector3 rs;
    private Vector3 re;
    /// <summary>
    /// Per-frame driver for the owner: it maps the cursor to a pixel, applies the tool, throttles
    /// texture uploads, broadcasts the canvas and tracks the long press that turns drawing on and
    /// off.
    /// </summary>
    void Update()
    {
        if (!pview.isMine)
        {
            return;
        }

        gameTimer += Time.deltaTime;

        // Если курсор висит и рисует
        Ray ray = DrawCam.ViewportPointToRay(new Vector3(0.5f, 0.5f));
        // Hits only colliders in lmask within 50 units along the ray through the screen centre.
        if (Physics.Raycast(ray, out hit, 50, lmask))
        {
            // UV coordinates become pixel indices by truncation; for example, u = 0.5 on a
            // 256-wide texture gives column 128.
            ImageX = (int)(hit.textureCoord.x * textureNew.width);
            ImageY = (int)(hit.textureCoord.y * textureNew.height);

            // Если это плоскость
            if (hit.collider.CompareTag("Plane"))
            {
                // И мы нажали
                if (isDraw)
                {                  
                    pixelUVOld = pixelUV;
                    pixelUV.x = ImageX;
                    pixelUV.y = ImageY;

                    // After a gap, the old point is moved onto the new one, so the connecting
                    // DrawLine below only marks a single pixel.
                    if (wentOutside)
                    {
                        pixelUVOld = pixelUV;
                        wentOutside = false;
                    }

                    switch (Type)
                    {
                        // Если это карандаш, то красим в текстуре в точке, где был рейкаст
                        case BrushType.Pen:
                            textureNew.SetPixel(ImageX, ImageY, color);
                            textureNew.Apply();
                            break;

                        // Если это ластик, то красим в белый
                        case BrushType.Eraser:
                            // Whitens a Tool_Size square whose lower-left corner is the hit pixel;
                            // Tool_Size 3 at (10, 10) covers x 10..12 and y 10..12.
                            for (int i = 0; i < Tool_Size; i++)
                            {
                                for (int j = 0; j < Tool_Size; j++)
                                {
                                    textureNew.SetPixel(ImageX + i, ImageY + j, Color.white);
                                }
                            }
                            textureNew.Apply();
                            break;
                        case BrushType.Fill:
                            // Fires only after the cooldown has gone negative; the countdown to
                            // 1.3 s runs at the end of Update, which spaces repeated fills while
                            // the press is held.
                            if (Timer_One < 0)
                            {
                                textureNew.FloodFillArea(ImageX, ImageY, color);
                                textureNew.Apply();

                                AudioManager.instance.PlaySound2D(fxFill);
                                Timer_One = 1.3f;
                            }
                            else if (Timer_One == 0)    // the countdown below stops at 0
                            {
                                Timer_One -= Time.deltaTime;
                            }
                            break;
                        case BrushType.Box:
                            // The preview is redrawn only when the cursor reaches a new pixel: the
                            // old preview is restored first, then the box from First_Pos to the
                            // cursor is drawn again.
                            if (Last_Pos != new Vector2(ImageX, ImageY))
                            {
                                Last_Pos = new Vector2(ImageX, ImageY);
                                Undo_Points();
                                Draw_Box();
                                textureNew.Apply();
                            }
                            break;
                        case BrushType.Circle:
                            if (Last_Pos != new Vector2(ImageX, ImageY))
                            {
                                Last_Pos = new Vector2(ImageX, ImageY);
                                Undo_Points();
                                Draw_Circle();
                                textureNew.Apply();
                            }
                            break;
                        case BrushType.Line:
                            if (Last_Pos != new Vector2(ImageX, ImageY))
                            {
                                Last_Pos = new Vector2(ImageX, ImageY);
                                Undo_Points();
                                Draw_Line();
                                textureNew.Apply();
                            }
                            break;
                        case BrushType.Bomb:
                            // Because slide stays set until release, the long-press code does not
                            // re-arm isDraw, so a held press clears the canvas once.
                            Bomb(true);
                            isDraw = false;     // once a press
                            break;
                        case BrushType.Voiting:
                            // A vote counts only once per player and only on a VoitPlane whose id
                            // differs from this view's owner id, and the coin object is hidden
                            // after it is cast.
                            if (canVote && hit.collider.gameObject.GetComponent<VoitPlane>().id != pview.ownerId )
                            {
                                hit.collider.gameObject.GetComponent<VoitPlane>().Vote();
                                canVote = false;
                                moneta.gameObject.SetActive(false);
                            }                               
                            break;
                    }

                    switch (Type)
                    {
                        case BrushType.Pen:
                            // Fills the gap between last frame's pixel and this frame's pixel so
                            // that fast cursor moves draw a continuous stroke.
                            DrawLine(pixelUVOld, pixelUV);
                            break;
                        case BrushType.Eraser:
                            break;
                    }

                    pixelUVOld = pixelUV;
                }
                else
                {
                    wentOutside = true;
                }
            }
        }
        else
        {
            wentOutside = true;
        }

        // Limits deferred texture uploads to at most one per 0.1 s of gameTimer.
        if (wantUpdateText)
        {
            if(nextTextUpdt < gameTimer)
            {
                nextTextUpdt = gameTimer + 0.1f;
                textureNew.Apply();
                wantUpdateText = false;
            }
        }

#region online_sync
        if (LevelManager.instance!= null)
        {
            time += Time.deltaTime;
            if (Type != BrushType.Voiting && nextTimeUpdate < time)
            {
                // The integer Random.Range excludes its upper bound and returns 1 to 9, so
                // broadcasts happen every 4 to 12 seconds.
                nextTimeUpdate = time + 3+ UnityEngine.Random.Range(1, 10);
                Pics = textureNew.EncodeToPNG();
                // p.currentPosition is sent as the index of the plane that receivers repaint.
                pview.RPC("syncPics", PhotonTargets.Others, p.currentPosition, Pics);
            }
            
        }
        else
        {
            time += Time.deltaTime;
            if (Type != BrushType.Voiting && nextTimeUpdate < time)
            {
                
                // Without a LevelManager the canvas is broadcast every 0.5 s through syncCroc.
                nextTimeUpdate = time + 0.5f;
                Pics = textureNew.EncodeToPNG();
                pview.RPC("syncCroc", PhotonTargets.Others, Pics);
            }
        }
#endregion

#region long_tap

        Vector3 subv;

        // Records the press start time, the start pixel (the anchor for line, box and circle) and
        // the camera's euler angles at that moment.
        if (ControlFreak2.CF2Input.GetMouseButton(0))
        {
            if (!first)
            {
                pressTime = gameTimer;
                First_Pos = new Vector2(ImageX, ImageY);
                
                rs = DrawCam.transform.eulerAngles;
                first = true;
            }
            // Drawing begins only after the press has been held for 0.35 s and the camera has
            // barely rotated since it began, so a press used to turn the view does not paint.
            if (gameTimer > pressTime+0.35f)
            {
                re = DrawCam.transform.eulerAngles;

                subv = rs - re;
                if (subv.sqrMagnitude < 0.1f)
                {
                    if (!slide)
                    {
                        isDraw = true;
                        anim_hand.SetBool("Draw", true);
                        animBody.SetBool("paint", true);
                        slide = true;
                    }

                }
            }
        }
        else
        {
            // On the frame the button is released after drawing, the shape preview is committed by
            // forgetting its restore points, and the canvas is saved as an undo step.
            if(isDraw)
                if (ControlFreak2.CF2Input.GetMouseButtonUp(0))
                {
                Points.Clear();
                SaveImage();
            }

            // Resets the press state so that the next press must again wait out the long-press
            // delay.
            if (first)
            {
                first = false;
                isDraw = false;
                slide = false;
            }
            if (anim_hand.GetBool("Draw"))
            {
                anim_hand.SetBool("Draw", false);
                animBody.SetBool("paint", false);
            }
        }

#endregion

        // Countdown for the fill cooldown; it stops once the value is no longer positive.
        if (Timer_One > 0)
                Timer_One -= Time.deltaTime;
        }

    /// <summary>
    /// Colours pixel (x, y) and uploads the texture; lp is moved to (x, y) before the 100
    /// interpolation samples, so they all land on that pixel.
    /// </summary>
    void Paint(int x, int y)
    {
        if (x != lp.x || y != lp.y)
        {
            lp = new Vector2(x, y);
        }

        for (int i = 0; i < 100; i++)
        {
            Vector2 p = Vector2.Lerp(lp, new Vector2(x, y), 0.01f * i);
            textureNew.SetPixel((int)p.x, (int)p.y, color);
        }

        textureNew.SetPixel(x, y, color);
        textureNew.Apply();
    }

    /// <summary>
    /// Walks from the start pixel to the end pixel with a Bresenham-style integer error term,
    /// moving along only one axis per iteration, and stamps pixels as it goes; the caller must
    /// Apply the texture.
    /// </summary>
    public void DrawLine(int startX, int startY, int endX, int endY)
    {
        int x1 = endX; 
        int y1 = endY; 

        int dx = Mathf.Abs(x1 - startX);
        int sx = startX < x1 ? 1 : -1;

        int dy = Mathf.Abs(y1 - startY);
        int sy = startY < y1 ? 1 : -1;

        int err = dx - dy;

        int drawCounter = 0;

        while (true)
        {

            #region draw_circle
            // In high-quality mode every step is stamped; otherwise a counter skips brushSizeDiv4
            // steps between stamps.
            if (hiQualityBrush)
                DrawCircle(startX, startY);
            else
            {
                drawCounter++;
                if(drawCounter> brushSizeDiv4)
                {
                    drawCounter = 0;
                    DrawCircle(startX, startY);
                }        
            }

            #endregion

            if (startX == x1 && startY == y1)
                break;

            // Doubling err avoids fractions: when e2 > -dy the path moves in x, otherwise it moves
            // in y if e2 < dx.
            int e2 = 2 * err;
            if (e2 > -dy)
            {
                err -= dy;
                startX += sx;
            }
            else if (e2 < dx)
            {
                err += dx;
                startY += sy;
            }
        }
    }

    /// <summary>
    /// Truncates both float points to pixel coordinates before the integer walk.
    /// </summary>
    public void DrawLine(Vector2 start, Vector2 end)
    {
        DrawLine((int)start.x, (int)start.y, (int)end.x, (int)end.y);
    }

    /// <summary>
    /// Stamps a single pixel in the current colour; it does not call Apply.
    /// </summary>
    public void DrawCircle(int x, int y)
    {
        textureNew.SetPixel(x, y, color);
    }

    /// <summary>
    /// Lets plane i take raycasts by enabling its MeshCollider and shows this player's canvas on
    /// it; only the owner does this.
    /// </summary>
    public void EnablePlane(int i)
    {
        if (!pview.isMine)
        {
            return;
        }
        LevelManager.instance.Planes[i].GetComponent<MeshCollider>().enabled = true;
        if (LevelManager.instance.PlanesTexture[i].material.mainTexture != textureNew)
        {
            LevelManager.instance.PlanesTexture[i].material.mainTexture = textureNew;
        }
    }

    /// <summary>
    /// Shows the owner's canvas on the CrocManager plane.
    /// </summary>
    public void EnablePlaneCroc()
    {
        if (!pview.isMine)
        {
            return;
        }

        CrocManager.singleton.Plane.GetComponent<MeshRenderer>().material.mainTexture = textureNew;

    }

    /// <summary>
    /// Receives a broadcast canvas and shows it on plane pos; packets with an out-of-range index or
    /// the wrong PNG size are dropped.
    /// </summary>
    [PunRPC]
    void syncPics(int pos, byte[] receivedByte)
    {
        if (pos < 0 || pos >= LevelManager.instance.Planes.Length || !HasCanvasSize(receivedByte))
        {
            return;
        }

        Texture2D NewTex = new Texture2D(sizeX, sizeY, TextureFormat.RGB24, false);
        NewTex.filterMode = FilterMode.Point;

        // LoadImage resizes the texture to the PNG's dimensions, which is why the size is checked
        // before loading.
        NewTex.LoadImage(receivedByte);

        textureNew = NewTex;
        LevelManager.instance.Planes[pos].GetComponent<Renderer>().material.mainTexture = NewTex;
    }

    /// <summary>
    /// Receives a canvas for the CrocManager plane, replacing this instance's texture.
    /// </summary>
    [PunRPC]
    void syncCroc(byte[] receivedByte)
    {
        if (!HasCanvasSize(receivedByte))
        {
            return;
        }

        Texture2D NewTex = new Texture2D(sizeX, sizeY, TextureFormat.RGB24, false);
        NewTex.filterMode = FilterMode.Point;

        NewTex.LoadImage(receivedByte);

        // Frees the previous texture before the reference is overwritten.
        Destroy(textureNew);
        textureNew = NewTex;
        CrocManager.singleton.Plane.GetComponent<MeshRenderer>().material.mainTexture = NewTex;
    }

    /// <summary>
    /// Reads the width and height from the PNG IHDR chunk, which follow the 8-byte signature and
    /// the chunk's length and type fields as big-endian 32-bit values at offsets 16 and 20, and
    /// compares them with sizeX and sizeY.
    /// </summary>
    private bool HasCanvasSize(byte[] png)
    {
        if (png == null || png.Length < 24)
            return false;
        int w = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
        int h = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
        return w == sizeX && h == sizeY;
    }

    /// <summary>
    /// Appends a copy of the canvas to the history, first discarding any snapshots that Undo
    /// stepped past, then trims the list to 20 entries and marks the newest snapshot as current.
    /// </summary>
    private void SaveImage()
    {
        Color32[] pix = textureNew.GetPixels32();
        
        // Snapshots are stored reversed; Undo and Redo reverse them again before writing to the
        // canvas.
        Array.Reverse(pix);

        Texture2D NewTex = new Texture2D(sizeX, sizeY);
        NewTex.SetPixels32(pix);
        NewTex.Apply();

        // For example, with 5 snapshots and history_id 2 the entries at index 3 and 4 are removed,
        // leaving index 2, the one on screen, as the base for the new snapshot.
        if (history_id > 0)
        {
            for (int i = history_id; i > 0; i--)
            {
                Destroy(savedTextures[savedTextures.Count-i]);
                savedTextures.RemoveAt(savedTextures.Count-i);
            }
            savedTextures.Add(NewTex);
        }
        else
        {
            savedTextures.Add(NewTex);
        }
        

        // Removing the oldest entry keeps at most 20 snapshots.
        if (savedTextures.Count > 20)
        {
            Destroy(savedTextures[0]);
            savedTextures.RemoveAt(0);
        }

        history_id = 0;
    }

    /// <summary>
    /// Отдача предыдущей версии текстуры из списка
    /// </summary>
    public void Undo()
    {
        // Steps one snapshot back; the check stops at index 0, so with 3 snapshots at most two
        // undos are possible.
        if(savedTextures.Count>history_id+1)
        {
            history_id++;
            Color32[] pix = savedTextures[savedTextures.Count- 1 - history_id].GetPixels32();
            Array.Reverse(pix);

            textureNew.SetPixels32(pix);
            textureNew.Apply();

            AudioManager.instance.PlaySound2D(fxUndoRedo);
        }
    }

    /// <summary>
    /// Steps one snapshot forward toward the newest; it does nothing when history_id is already 0.
    /// </summary>
    public void Redo()
    {
        if(history_id>0 && savedTextures.Count>1)
        {
            history_id--;
            Color32[] pix = savedTextures[savedTextures.Count - 1 - history_id].GetPixels32();
            Array.Reverse(pix);

            textureNew.SetPixels32(pix);
            textureNew.Apply();

            AudioManager.instance.PlaySound2D(fxUndoRedo);
        }
    }

    /// <summary>
    /// Starts the hand's End animation; the tool object is switched after a short delay.
    /// </summary>
    public void SetTool(int i)
    {
        anim_hand.SetBool("End", true);
        StartCoroutine(Set_Tool(i));
    }

    /// <summary>
    /// After 0.15 s, hides the old tool object, shows Tool_Objects[i] and rebinds anim_hand to its
    /// Animator, so later animator calls reach the new tool.
    /// </summary>
    IEnumerator Set_Tool(int i)
    {
        yield return new WaitForSeconds(0.15f);

        Tool_Objects[Tool].SetActive(false);
        Tool_Objects[i].SetActive(true);
        Tool = i;
        anim_hand = Tool_Objects[i].GetComponent("Animator") as Animator;
    }

    public void SetToolSize(int i)
    {
        Tool_Size = i;
    }

    /// <summary>
    /// Whitens every pixel, throws away the whole history and saves the blank canvas as its only
    /// snapshot; s decides whether the bomb sound plays.
    /// </summary>
    public void Bomb(bool s)
    {
        for (int i = 0; i < sizeX; i++)
        {
            for (int j = 0; j < sizeY; j++)
            {
                textureNew.SetPixel(i, j, Color.white);
            }
        }
        history_id = 0;
        textureNew.Apply();

        // The snapshot textures are destroyed, not just dropped from the list, so their memory is
        // released.
        foreach (Texture2D t in savedTextures) Destroy(t);
        savedTextures.Clear();
        SaveImage();

        if (s)
        {
            AudioManager.instance.PlaySound2D(fxBomb);
        }
    }

    /// <summary>
    /// Draws a preview line from First_Pos to Last_Pos by sampling 100 interpolated points,
    /// recording each pixel's previous colour before it is overwritten.
    /// </summary>
    void Draw_Line()
    {
        for (int i = 0; i < 100; i++)
        {
            // Vector2.Lerp clamps t to 1, so from i = 77 (t ≈ 1.001) onward every sample falls on
            // Last_Pos.
            Vector2 v = Vector2.Lerp(First_Pos, Last_Pos, 0.013f * i);

            // A sample that repeats the most recently recorded pixel is not recorded again.
            if (Points.Count > 0)
            {
                if (Points[Points.Count - 1].pos_x != (int)v.x || Points[Points.Count - 1].pos_y != (int)v.y)
                {
                    Add_Point((int)v.x, (int)v.y, textureNew.GetPixel((int)v.x, (int)v.y));
                }
            }
            else
            {
                Add_Point((int)v.x, (int)v.y, textureNew.GetPixel((int)v.x, (int)v.y));
            }
            textureNew.SetPixel((int)v.x, (int)v.y, color);
        }

    }

    /// <summary>
    /// The radii are half the horizontal and half the vertical drag distance, and the centre is the
    /// midpoint of the drag.
    /// </summary>
    void Draw_Circle()
    {
        int x_rad = (int)Vector2.Distance(First_Pos, new Vector2(Last_Pos.x, First_Pos.y)) / 2;
        int y_rad = (int)Vector2.Distance(First_Pos, new Vector2(First_Pos.x, Last_Pos.y)) / 2;

        Vector2 Center = Vector2.Lerp(First_Pos, Last_Pos, 0.5f);

        // The ring uses the smaller radius; dragging from (10, 10) to (30, 20) gives x_rad 10 and
        // y_rad 5, so pixels at truncated distance 5 from (20, 15) are coloured. Each redraw
        // checks every pixel of the canvas.
        if (x_rad > y_rad)
        {
            for (int i = 0; i < sizeX; i++)
            {
                for (int j = 0; j < sizeY; j++)
                {
                    if ((int)Vector2.Distance(new Vector2(i, j), Center) == y_rad)
                    {
                        Add_Point(i, j, textureNew.GetPixel(i, j));
                        textureNew.SetPixel(i, j, color);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < sizeX; i++)
            {
                for (int j = 0; j < sizeY; j++)
                {
                    if ((int)Vector2.Distance(new Vector2(i, j), Center) == x_rad)
                    {
                        Add_Point(i, j, textureNew.GetPixel(i, j));
                        textureNew.SetPixel(i, j, color);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the preview rectangle between First_Pos and Last_Pos with edges Tool_Size pixels
    /// thick, chosen by the drag direction, and records each overwritten pixel for Undo_Points.
    /// </summary>
    void Draw_Box()
    {
        if (First_Pos.x < Last_Pos.x)
        {
            if (First_Pos.y < Last_Pos.y)
            {
                // The vertical edges grow outward: the one at First_Pos.x extends toward lower x
                // and the one at Last_Pos.x toward higher x.
                for (int i = 0; i < Tool_Size; i++)
                {
                    for (int j = 0; j < Last_Pos.y - First_Pos.y; j++)
                    {
                        Add_Point((int)First_Pos.x - i, (int)First_Pos.y + j, textureNew.GetPixel((int)First_Pos.x - i, (int)First_Pos.y + j));
                        textureNew.SetPixel((int)First_Pos.x - i, (int)First_Pos.y + j, color);
                        Add_Point((int)Last_Pos.x + i, (int)First_Pos.y + j, textureNew.GetPixel((int)Last_Pos.x + i, (int)First_Pos.y + j));
                        textureNew.SetPixel((int)Last_Pos.x + i, (int)First_Pos.y + j, color);
                    }
                }

                // The horizontal edges at Last_Pos.y and First_Pos.y are thickened downward from
                // Last_Pos.y and upward from First_Pos.y.
                for (int i = 0; i < Tool_Size; i++)
                {
                    for (int j = 0; j < Last_Pos.x - First_Pos.x; j++)
                    {
                        Add_Point((int)First_Pos.x + j, (int)Last_Pos.y - i, textureNew.GetPixel((int)First_Pos.x + j, (int)Last_Pos.y - i));
                        textureNew.SetPixel((int)First_Pos.x + j, (int)Last_Pos.y - i, color);
                        Add_Point((int)First_Pos.x + j, (int)First_Pos.y + i, textureNew.GetPixel((int)First_Pos.x + j, (int)First_Pos.y + i));
                        textureNew.SetPixel((int)First_Pos.x + j, (int)First_Pos.y + i, color);
                    }
                }
            }

            if (First_Pos.y > Last_Pos.y)
            {
                for (int i = 0; i < Tool_Size; i++)
                {
                    for (int j = 0; j < First_Pos.y - Last_Pos.y; j++)
                    {
                        Add_Point((int)First_Pos.x - i, (int)First_Pos.y - j, textureNew.GetPixel((int)First_Pos.x - i, (int)First_Pos.y - j));
                        textureNew.SetPixel((int)First_Pos.x - i, (int)First_Pos.y - j, color);
                        Add_Point((int)Last_Pos.x + i, (int)First_Pos.y - j, textureNew.GetPixel((int)Last_Pos.x + i, (int)First_Pos.y - j));
                        textureNew.SetPixel((int)Last_Pos.x + i, (int)First_Pos.y - j, color);
                    }
                }

                for (int i = 0; i < Tool_Size; i++)
                {
                    for (int j = 0; j < Last_Pos.x - First_Pos.x; j++)
                    {
                        Add_Point((int)First_Pos.x + j, (int)Last_Pos.y - i, textureNew.GetPixel((int)First_Pos.x + j, (int)Last_Pos.y - i));
                        textureNew.SetPixel((int)First_Pos.x + j, (int)Last_Pos.y - i, color);
                        Add_Point((int)First_Pos.x + j, (int)First_Pos.y + i, textureNew.GetPixel((int)First_Pos.x + j, (int)First_Pos.y + i));
                        textureNew.SetPixel((int)First_Pos.x + j, (int)First_Pos.y + i, color);
                    }
                }
            }
        }

        // The same four edges for a leftward drag, with the horizontal runs stepping toward lower
        // x from First_Pos.x.
        if (First_Pos.x > Last_Pos.x)
        {
            if (First_Pos.y < Last_Pos.y)
            {
                for (int i = 0; i < Tool_Size; i++)
                {
                    for (int j = 0; j < Last_Pos.y - First_Pos.y; j++)
                    {
                        Add_Point((int)First_Pos.x - i, (int)First_Pos.y + j, textureNew.GetPixel((int)First_Pos.x - i, (int)First_Pos.y + j));
                        textureNew.SetPixel((int)First_Pos.x - i, (int)First_Pos.y + j, color);
                        Add_Point((int)Last_Pos.x + i, (int)First_Pos.y + j, textureNew.GetPixel((int)Last_Pos.x + i, (int)First_Pos.y + j));
                        textureNew.SetPixel((int)Last_Pos.x + i, (int)First_Pos.y + j, color);
                    }
                }

                for (int i = 0; i < Tool_Size; i++)
                {
                    for (int j = 0; j < First_Pos.x - Last_Pos.x; j++)
                    {
                        Add_Point((int)First_Pos.x - j, (int)Last_Pos.y - i, textureNew.GetPixel((int)First_Pos.x - j, (int)Last_Pos.y - i));
                        textureNew.SetPixel((int)First_Pos.x - j, (int)Last_Pos.y - i, color);
                        Add_Point((int)First_Pos.x - j, (int)First_Pos.y + i, textureNew.GetPixel((int)First_Pos.x - j, (int)First_Pos.y + i));
                        textureNew.SetPixel((int)First_Pos.x - j, (int)First_Pos.y + i, color);
                    }
                }
            }

            if (First_Pos.y > Last_Pos.y)
            {
                for (int i = 0; i < Tool_Size; i++)
                {
                    for (int j = 0; j < First_Pos.y - Last_Pos.y; j++)
                    {
                        Add_Point((int)First_Pos.x - i, (int)First_Pos.y - j, textureNew.GetPixel((int)First_Pos.x - i, (int)First_Pos.y - j));
                        textureNew.SetPixel((int)First_Pos.x - i, (int)First_Pos.y - j, color);
                        Add_Point((int)Last_Pos.x + i, (int)First_Pos.y - j, textureNew.GetPixel((int)Last_Pos.x + i, (int)First_Pos.y - j));
                        textureNew.SetPixel((int)Last_Pos.x + i, (int)First_Pos.y - j, color);
                    }
                }

                for (int i = 0; i < Tool_Size; i++)
                {
                    for (int j = 0; j < First_Pos.x - Last_Pos.x; j++)
                    {
                        Add_Point((int)First_Pos.x - j, (int)Last_Pos.y - i, textureNew.GetPixel((int)First_Pos.x - j, (int)Last_Pos.y - i));
                        textureNew.SetPixel((int)First_Pos.x - j, (int)Last_Pos.y - i, color);
                        Add_Point((int)First_Pos.x - j, (int)First_Pos.y + i, textureNew.GetPixel((int)First_Pos.x - j, (int)First_Pos.y + i));
                        textureNew.SetPixel((int)First_Pos.x - j, (int)First_Pos.y + i, color);
                    }
                }
            }
        }

        // Always marks the cursor pixel; when the drag shares an x or a y with First_Pos, no
        // branch above runs and this is the only pixel drawn.
        Add_Point((int)Last_Pos.x, (int)Last_Pos.y, textureNew.GetPixel((int)Last_Pos.x, (int)Last_Pos.y));
        textureNew.SetPixel((int)Last_Pos.x, (int)Last_Pos.y, color);
    }

    

}
