/*
 * Paints into a runtime texture on Plane at the pixel under the centre of DrawCam, using the
 * selected BrushType, and keeps up to 13 snapshots for undo and redo. Update raycasts each frame,
 * turns a held press into drawing after tSens seconds without the aim moving, and then dispatches
 * to the tool. Line, Box and Circle preview live: each aim change restores the pixels recorded in
 * Points, then redraws the shape from First_Pos to Last_Pos. Releasing the button commits the
 * shape by clearing Points and calls SaveImage, whose history in savedTextures and history_id is
 * shared with Undo, Redo and Bomb.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;

public class DrawLocal : MonoBehaviour
{
	//Plane for texture
	public GameObject Plane;
	public Player p;
	public float Timer = 0.005f;
	public float time;
	private float nextTimeUpdate;
    public byte[] Pics;
    public bool canVote;
    public GameObject moneta;
    public Animator animBody;

    //Main camera
    public Camera DrawCam;
	
	//Animator 
	public Animator anim_hand;
	
	/// <summary>
	/// Only colliders on these layers are hit by the aim ray in Update.
	/// </summary>
	public LayerMask lmask;
	//Texture
	public Texture2D textureNew ;
	
	//Base color
	public Color color;
	
	//Mouse pressed color
	private Color click_color;
	
	//Is pressed
	public bool isDraw;
	
	//Position
	private int ImageX;
	private int ImageY;

	//Now tool
	private int Tool;
	//Tool size
	public int Tool_Size;
	
	//Tool type
	public BrushType Type;
	//Image size
	public int sizeX;
	public int sizeY;
	
	//Spray speed
	public int Spray_Speed;
	
    public bool isCanAcivate = true;
	
	//First press position
	private Vector2 First_Pos;
	private Vector2 Last_Pos;

	//For tool objects array
	public GameObject[] Tool_Objects;
	
	
	public AudioClip fxFill;
	public AudioClip fxBomb;
	public AudioClip fxUndoRedo;
	/// <summary>
	/// Cooldown for the Fill tool in seconds; set to 3 after each fill and counted down at the end
	/// of Update.
	/// </summary>
	public float Timer_One = 0;
	float gameTimer;
	float pressTime;
	bool first;
	Vector2 firstPress;
	/// <summary>
	/// Seconds the button must be held, with the aim on the same pixel, before drawing starts.
	/// </summary>
	public float tSens;
	public bool rayCast;

	//Save last pos
	[Serializable]
	public class PointClass
	{
		/// <summary>
		/// Colour the pixel had before a preview painted it; Undo_Points writes it back.
		/// </summary>
		public Color pr_color;
		public Color nx_color;
		
		public int pos_x;
		public int pos_y;
	}
	
	[Serializable]
	public  class Saved_PointsClass
	{
		public List<PointClass> Points;
	}
	
	/// <summary>
	/// Pixels touched by the current Line, Box or Circle preview, in painting order; cleared on
	/// release so that the last preview stays on the canvas.
	/// </summary>
	public List<PointClass> Points;
	
	
	//Undo / Redo
	public List<Texture2D> savedTextures;
	/// <summary>
	/// How many steps back from the newest entry of savedTextures the canvas shows; the shown
	/// snapshot sits at index Count - 1 - history_id, and 0 means the newest.
	/// </summary>
	private int history_id;
	/// <summary>
	/// Builds the canvas and records it as the first history entry, giving Undo a base state to
	/// stop at; ImageX and ImageY are still 0 here, so the white flood starts at the bottom-left
	/// pixel.
	/// </summary>
	private void Start ()
	{
		//Create new image
		textureNew = new Texture2D (sizeX, sizeY, TextureFormat.RGBA32, false);
		
		// Point filtering keeps each texel a hard square instead of blending it with its
		// neighbours.
		textureNew.filterMode = FilterMode.Point;

		//Apply to material
		Plane.GetComponent <Renderer>().material.mainTexture = textureNew;

		//Clean the image
		TextureExtension.FloodFillArea (textureNew, ImageX, ImageY, Color.white);

		//Show result
		textureNew.Apply ();
		
		SaveImage();
	}

    /// <summary>
    /// Floods white from the pixel last hit by the aim ray rather than from (0,0), then stores the
    /// result as a new history entry, which drops any redo steps.
    /// </summary>
    public void ResetImage()
    {
        //Clean the image
        TextureExtension.FloodFillArea(textureNew, ImageX, ImageY, Color.white);
        //Show result
        textureNew.Apply();
        SaveImage();
    }
	
	/// <summary>
	/// Records one pixel and its current colour; callers read pr_c before their SetPixel so the
	/// restore brings back the colour from before painting.
	/// </summary>
	void Add_Point(int _x,int _y,Color pr_c)
	{
		PointClass p = new PointClass();
		
		p.pr_color = pr_c;
		
		p.pos_x = _x;
		p.pos_y = _y;
		
		Points.Add( p );
	}
	
	/// <summary>
	/// Erases the previous preview so only the newest shape outline is on the canvas; Points is
	/// emptied so the next preview starts its own record.
	/// </summary>
	void Undo_Points()
	{
		for (int i = Points.Count - 1; i >= 0; i--)	// backwards: a pixel recorded twice gets its first colour
		{
			textureNew.SetPixel (Points[i].pos_x, Points[i].pos_y, Points[i].pr_color);
		}
		
		textureNew.Apply ();
		
		Points.Clear ();
	}
	
	void Update ()
    {
        gameTimer += Time.deltaTime;

        //Raycast
        Ray ray = DrawCam.ViewportPointToRay (new Vector3 (0.5f, 0.5f, 0));
		RaycastHit hit;
		
		// The ray goes through the centre of the viewport, so the aim is the screen centre, not
		// the mouse position.
		if (Physics.Raycast (ray, out hit, float.PositiveInfinity, lmask))
		{
			//If collide
			if (hit.collider != null)
			{
				rayCast = true;
			}
			//Position on Pixels
			ImageX = (int)(hit.textureCoord.x * textureNew.width);
			ImageY = (int)(hit.textureCoord.y * textureNew.height);

			//If pressed

			if (isDraw)
			{
				switch (Type)
				{
					case BrushType.Pen:
						// Paints a Tool_Size square whose lower-left corner is the hit pixel: size
						// 3 at (10, 20) covers x 10 to 12 and y 20 to 22.
						for (int i = 0; i < Tool_Size; i++)
						{
							for (int j = 0; j < Tool_Size; j++)
							{
								textureNew.SetPixel (ImageX + i, ImageY + j, color);
							}
						}

						textureNew.Apply (); break;
					
					case BrushType.Eraser:
						// Same square as the pen, painted white.
						for (int i = 0; i < Tool_Size; i++)
						{
							for (int j = 0; j < Tool_Size; j++)
							{
								textureNew.SetPixel (ImageX + i, ImageY + j, Color.white);
							}
						}

						textureNew.Apply (); break;
					
					case BrushType.Fill:
						// Starting from Timer_One = 0, the first held frame only nudges it below
						// zero and the next frame fills, then about 3 seconds pass; if the
						// countdown ends slightly below zero, the next fill is ready at once.
						if (Timer_One < 0)
						{
							TextureExtension.FloodFillArea (textureNew, ImageX, ImageY, color);
							textureNew.Apply ();
							AudioManager.instance.PlaySound2D(fxFill);
							Timer_One = 3;
						}
						else if (Timer_One == 0)	// the countdown below stops at 0
						{
							Timer_One -= Time.deltaTime;
						}

						break;
					
					case BrushType.Box:
						// Redraws only when the aimed pixel changes, because each redraw first
						// restores every pixel of the last preview.
						if (Last_Pos != new Vector2 (ImageX, ImageY))
						{
							Last_Pos = new Vector2 (ImageX, ImageY);

							Undo_Points ();

							Draw_Box ();

							textureNew.Apply ();
						}
						
						break;

					case BrushType.Circle:
						if (Last_Pos != new Vector2 (ImageX, ImageY))
						{
							Last_Pos = new Vector2 (ImageX, ImageY);

							Undo_Points ();

							Draw_Circle ();
							
							textureNew.Apply ();
						}
                        
						break;
					
					case BrushType.Line:
						if (Last_Pos != new Vector2 (ImageX, ImageY))
						{
							Last_Pos = new Vector2 (ImageX, ImageY);
							
							Undo_Points ();
							
							Draw_Line ();
							
							textureNew.Apply ();
						}
                        
						break;
					
					// Runs on every frame the press is held, clearing the canvas and history each
					// time.
					case BrushType.Bomb :
						//Clean the image
						Bomb ();
						break;

                    case BrushType.Voiting:
                        // Votes at most once: canVote is cleared and the coin object hidden after
                        // the first vote on a VoitPlane.
                        if (canVote && hit.collider.gameObject.GetComponent<VoitPlane>() != null)
                        {
                            hit.collider.gameObject.GetComponent<VoitPlane>().Vote();
                            canVote = false;
                            moneta.gameObject.SetActive(false);
                        }
                        break;
					
				}
			}
		}
		else
		{
            rayCast = false;
			
		}
		// A press becomes a draw only after tSens seconds with the aim still on First_Pos; the
		// squared-distance test below 0.1 means the very same pixel, since positions are whole
		// numbers. Once isDraw is set, it stays set until release, so later movement keeps
		// drawing.
		if (ControlFreak2.CF2Input.GetMouseButton(0))
        {

            if (!first)
            {
                pressTime = gameTimer;
                // First_Pos is also the fixed anchor for the Line, Box and Circle shapes.
                First_Pos = new Vector2(ImageX, ImageY);
                first = true;
            }
            if (gameTimer > (pressTime + tSens) && Vector2.SqrMagnitude(First_Pos - new Vector2(ImageX, ImageY)) < 0.1f)
            {
                isDraw = true;
                // In voting mode the hand animation plays only while the coin object is still
                // shown.
                if (Type == BrushType.Voiting)
                {
                    if (moneta.gameObject.activeSelf)
                    {
                        anim_hand.SetBool("Draw", true);
                    }
                    else
                    {
                        anim_hand.SetBool("Draw", false);
                    }
                }
                else
                {
                    anim_hand.SetBool("Draw", true);
                }

                animBody.SetBool("paint", true);
            }
		}
		else
        {

            // Clearing Points keeps the last shape preview instead of letting a later Undo_Points
            // remove it; only a release that follows actual drawing adds a history entry.
            if (isDraw && ControlFreak2.CF2Input.GetMouseButtonUp(0))
			{
				Points.Clear ();

				SaveImage ();
			}
            first = false;
            isDraw = false;
			
			anim_hand.SetBool ("Draw", false);
            animBody.SetBool("paint", false);
        }

        // Counts the fill cooldown down every frame, held or not; it can end slightly below zero,
        // which the Fill case treats as ready.
        if (Timer_One > 0)
        {
            Timer_One -= Time.deltaTime;
        }

		
		
	}

    /// <summary>
    /// Waits for the end of the frame before encoding, then stores the PNG bytes of p in Pics.
    /// </summary>
    IEnumerator SendPics(Texture2D p)
    {
        yield return new WaitForEndOfFrame();
        Pics = p.EncodeToPNG();
    }

    /// <summary>
    /// Photon RPC that shows a received PNG on LevelManager.instance.Planes[pos]; empty data, an
    /// out-of-range index or undecodable bytes leave everything unchanged. LoadImage replaces the
    /// texture's size with the PNG's own, and on success textureNew points at the received texture,
    /// so local drawing continues on it.
    /// </summary>
    [PunRPC]
    void syncPics(int pos, byte[] receivedByte)
    {
        if (receivedByte == null || receivedByte.Length == 0)
        {
            return;
        }
        if (pos < 0 || pos >= LevelManager.instance.Planes.Length)
        {
            return;
        }

        Texture2D newTexture = new Texture2D(sizeX, sizeY, TextureFormat.RGBA32, false);

        newTexture.filterMode = FilterMode.Point;
        if (!newTexture.LoadImage(receivedByte))
        {
            Destroy(newTexture);
            return;
        }
        textureNew = newTexture;
        LevelManager.instance.Planes[pos].GetComponent<Renderer>().material.mainTexture = newTexture;
    }

    /// <summary>
    /// Stores a copy of the canvas with its pixel order reversed; Undo and Redo reverse again when
    /// restoring, so the two flips cancel out.
    /// </summary>
    void SaveImage()
    {
        Color32[] pix = textureNew.GetPixels32();
        Array.Reverse(pix);
        Texture2D save_tex = new Texture2D(sizeX, sizeY);

        save_tex.SetPixels32(pix);

        save_tex.Apply();

        // When the canvas shows an older entry, the redo steps are discarded: history is rebuilt
        // as the shown snapshot (copied as stored, already reversed) followed by the new one. For
        // example, 5 entries with history_id 2 keep index 2 plus the new entry, leaving 2.
        if(history_id > 0)
        {
            Color32[] pix1 = savedTextures[savedTextures.Count - 1 - history_id].GetPixels32();

            Texture2D save_tex1 = new Texture2D(sizeX, sizeY);

            save_tex1.SetPixels32(pix1);

            save_tex1.Apply();

            foreach (Texture2D t in savedTextures) Destroy(t);

            savedTextures.Clear();

            savedTextures.Add(save_tex1);
            savedTextures.Add(save_tex);
        }
        else
        {
            savedTextures.Add(save_tex);
        }

        // Caps history at 13 entries by destroying the oldest.
        if(savedTextures.Count > 13)
        {
            Destroy(savedTextures[0]);
            savedTextures.RemoveAt(0);
        }

        history_id = 0;
    }

    /// <summary>
    /// Steps back while an older entry exists: with 3 entries and history_id 0, history_id becomes
    /// 1 and index 1 is restored; at history_id 2, nothing happens.
    /// </summary>
    public void Undo()
    {
        if (savedTextures.Count > history_id+1)
        {
            history_id++;

            Color32[] pix = savedTextures[savedTextures.Count - 1 - history_id].GetPixels32();

            Array.Reverse(pix);

            textureNew.SetPixels32(pix);
            textureNew.Apply();
            AudioManager.instance.PlaySound2D(fxUndoRedo);
        }
    }

    /// <summary>
    /// Moves one step toward the newest entry; at history_id 0 there is nothing to redo.
    /// </summary>
    public void Redo()
    {
        if (history_id > 0 && savedTextures.Count > 1)
        {
            history_id--;
            Color32[] pix = savedTextures[savedTextures.Count - 1 - history_id].GetPixels32();

            Array.Reverse(pix);

            textureNew.SetPixels32(pix);
            textureNew.Apply();
            AudioManager.instance.PlaySound2D(fxUndoRedo);
        }
    }

	//Set tool
	public void SetTool(int i)
	{
		// Sets End on the current hand animator; the swap itself happens one second later in
		// Set_Tool.
		anim_hand.SetBool ("End", true);

		StartCoroutine (Set_Tool (i));
	}
	
	/// <summary>
	/// Hides the active tool object, shows Tool_Objects[i] and takes its Animator as the new hand
	/// animator; Tool starts at 0, so the first switch hides Tool_Objects[0].
	/// </summary>
	IEnumerator Set_Tool(int i)
	{
		yield return new WaitForSeconds(1);

		Tool_Objects [Tool].SetActive(false);

		Tool_Objects [i].SetActive (true);

		Tool = i;
		anim_hand = Tool_Objects[i].GetComponent ("Animator") as Animator;
	}

	public void SetToolSize(int i)
	{
		Tool_Size = i;
	}


	//Bomb
	public void Bomb()
	{
		// Whites every pixel, then discards all history and saves the blank canvas as the single
		// remaining entry, so Undo cannot bring back earlier drawings.
		for (int i = 0; i < sizeX; i++)
		{
			for (int j = 0; j < sizeY; j++)
			{
				textureNew.SetPixel (i, j, Color.white);
			}
		}

		history_id = 0;
		
		textureNew.Apply ();
		
		foreach (Texture2D t in savedTextures) Destroy(t);
		savedTextures.Clear ();

		SaveImage ();
		if(Type != BrushType.Voiting)
		{
			AudioManager.instance.PlaySound2D(fxBomb);
		}

	}
	
	
	
	
	
	//Tools draw
	
	void Draw_Line()
	{
		// Samples 100 points at t = 0, 0.01 … 0.99 between First_Pos and Last_Pos, so the last
		// sample stops just short of Last_Pos. Thickness runs along the diagonal: each sample
		// paints Tool_Size pixels, stepping +1 in x and y together.
		for (int i = 0; i < 100; i++)
		{
			Vector2 lerp_pos = Vector2.Lerp (First_Pos, Last_Pos, 0.01f * i);

			for (int j = 0; j < Tool_Size; j++)
			{
				// A pixel is left out of the record only when it equals the last recorded one,
				// which catches repeated samples on short lines; it is still painted.
				if (Points.Count > 0)
				{
					if ((Points[Points.Count - 1].pos_x != (int) lerp_pos.x + j)
					    || (Points[Points.Count - 1].pos_y != (int) lerp_pos.y + j))
					{
						Add_Point (
							(int) lerp_pos.x + j, (int) lerp_pos.y + j,
							textureNew.GetPixel ((int) lerp_pos.x + j, (int) lerp_pos.y + j));
					}
				}
				else
				{
					Add_Point (
						(int) lerp_pos.x + j, (int) lerp_pos.y + j,
						textureNew.GetPixel ((int) lerp_pos.x + j, (int) lerp_pos.y + j));
				}
				textureNew.SetPixel ((int) lerp_pos.x + j, (int) lerp_pos.y + j, color);
			}
		}
	}
	
	void Draw_Circle()
	{
		// Radii are half the horizontal and vertical extents, truncated to whole pixels before
		// halving: from (10, 10) to (30, 20) gives x_rad 10 and y_rad 5.
		int x_rad = (int)Vector2.Distance (First_Pos, new Vector2 (Last_Pos.x, First_Pos.y))/2;
		int y_rad = (int)Vector2.Distance (First_Pos, new Vector2 (First_Pos.x, Last_Pos.y))/2;
		
		Vector2 Center = Vector2.Lerp (First_Pos, Last_Pos, 0.5f);

		// The smaller radius wins, giving a circle 1 pixel thick around Center; Tool_Size is not
		// used. Every canvas pixel is tested on each redraw, and those whose truncated distance
		// from Center equals the radius are painted; in the example Center is (20, 15) and the
		// radius is 5.
		if (x_rad > y_rad)
		{
			for (int i = 0; i < sizeX; i++)
			{
				for (int j = 0; j < sizeY; j++)
				{
					if ((int) Vector2.Distance (new Vector2 (i, j), Center) == y_rad)
					{
						Add_Point (i, j, textureNew.GetPixel (i, j));
						
						textureNew.SetPixel (i, j, color);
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
					if ((int) Vector2.Distance (new Vector2 (i, j), Center) == x_rad)
					{
						Add_Point (i, j, textureNew.GetPixel (i, j));
						
						textureNew.SetPixel (i, j, color);
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Draws a rectangle outline between First_Pos and Last_Pos; each of the four branches handles
	/// one drag direction, and a drag with equal x or equal y matches none of them, leaving only
	/// the cursor pixel at the end.
	/// </summary>
	void Draw_Box()
	{
		//If First.x < so last
		if (First_Pos.x < Last_Pos.x)
		{
			//If First.y < Last.y
			if (First_Pos.y < Last_Pos.y)
			{
				
				//Horizontal Lines
				for (int i = 0; i < Tool_Size; i++)
				{
					// j runs along y, so this pass paints the two side columns, at First_Pos.x - i
					// and Last_Pos.x + i, widening outward with Tool_Size.
					for (int j = 0; j < Last_Pos.y - First_Pos.y; j++)
					{
						Add_Point ((int)First_Pos.x - i, (int)First_Pos.y + j, textureNew.GetPixel ((int)First_Pos.x - i, (int)First_Pos.y + j));
						
						textureNew.SetPixel ((int)First_Pos.x - i, (int)First_Pos.y + j, color);
						
						
						Add_Point ((int)Last_Pos.x + i, (int)First_Pos.y + j, textureNew.GetPixel ((int)Last_Pos.x + i, (int)First_Pos.y + j));
						
						textureNew.SetPixel ((int)Last_Pos.x + i, (int)First_Pos.y + j, color);

					}
				}

				//Vertical Lines
				for (int i = 0; i < Tool_Size; i++)
				{
					// j runs along x, painting the rows at Last_Pos.y - i and First_Pos.y + i.
					for (int j = 0; j < Last_Pos.x - First_Pos.x; j++)
					{
						Add_Point ((int)First_Pos.x + j, (int)Last_Pos.y - i, textureNew.GetPixel ((int)First_Pos.x + j, (int)Last_Pos.y - i));
						textureNew.SetPixel ((int)First_Pos.x + j, (int)Last_Pos.y - i, color);


						Add_Point ((int)First_Pos.x + j, (int)First_Pos.y + i, textureNew.GetPixel ((int)First_Pos.x + j, (int)First_Pos.y + i));
						textureNew.SetPixel ((int)First_Pos.x + j, (int)First_Pos.y + i, color);
					}
				}

			}
			//If First.y > last.y
			if (First_Pos.y > Last_Pos.y)
			{
				//Horizontal Lines
				for (int i = 0; i < Tool_Size; i++)
				{
					for (int j = 0; j < First_Pos.y - Last_Pos.y; j++)
					{
						Add_Point ((int)First_Pos.x-i, (int)First_Pos.y  - j, textureNew.GetPixel ((int)First_Pos.x - i, (int)First_Pos.y - j));
						textureNew.SetPixel ((int)First_Pos.x - i, (int)First_Pos.y - j, color);
						Add_Point ((int)Last_Pos.x+i, (int)First_Pos.y - j, textureNew.GetPixel ((int)Last_Pos.x + i, (int)First_Pos.y - j));
						textureNew.SetPixel ((int)Last_Pos.x + i, (int)First_Pos.y - j, color);
					}
				}
				
				//Vertical Lines
				for (int i = 0; i < Tool_Size; i++)
				{
					for (int j = 0; j < Last_Pos.x - First_Pos.x; j++)
					{
						Add_Point ((int)First_Pos.x + j , (int)Last_Pos.y - i, textureNew.GetPixel ((int)First_Pos.x + j, (int)Last_Pos.y - i));
						textureNew.SetPixel ((int)First_Pos.x + j, (int)Last_Pos.y - i, color);
						
						Add_Point ((int)First_Pos.x + j, (int)First_Pos.y + i, textureNew.GetPixel ((int)First_Pos.x + j, (int)First_Pos.y + i));
						textureNew.SetPixel ((int)First_Pos.x + j, (int)First_Pos.y + i, color);
					}
				}
			}
		}
		
		//If First.x > so last
		if (First_Pos.x > Last_Pos.x)
		{
			//If First.y < Last.y
			if (First_Pos.y < Last_Pos.y)
			{
				//Horizontal Lines
				for (int i = 0; i < Tool_Size; i++)
				{
					for (int j = 0; j < Last_Pos.y - First_Pos.y; j++)
					{
						Add_Point ((int)First_Pos.x - i, (int)First_Pos.y + j, textureNew.GetPixel ((int)First_Pos.x - i, (int)First_Pos.y + j));
						
						textureNew.SetPixel ((int)First_Pos.x - i, (int)First_Pos.y + j, color);
						
						
						Add_Point ((int)Last_Pos.x + i, (int)First_Pos.y + j, textureNew.GetPixel ((int)Last_Pos.x + i, (int)First_Pos.y + j));
						
						textureNew.SetPixel ((int)Last_Pos.x + i, (int)First_Pos.y + j, color);
						
					}
				}
				
				//Vertical Lines
				for (int i = 0; i < Tool_Size; i++)
				{
					for (int j = 0; j < First_Pos.x - Last_Pos.x; j++)
					{
						Add_Point ((int)First_Pos.x - j, (int)Last_Pos.y - i , textureNew.GetPixel ((int)First_Pos.x - j, (int)Last_Pos.y - i));
						textureNew.SetPixel ((int)First_Pos.x - j, (int)Last_Pos.y - i , color);
						
						
						Add_Point ((int)First_Pos.x - j, (int)First_Pos.y + i, textureNew.GetPixel ((int)First_Pos.x - j, (int)First_Pos.y + i));
						textureNew.SetPixel ((int)First_Pos.x - j, (int)First_Pos.y + i, color);
					}
				}
				
			}
			//If First.y > last.y
			if (First_Pos.y > Last_Pos.y)
			{
				//Horizontal Lines
				for (int i = 0; i < Tool_Size; i++)
				{
					for (int j = 0; j < First_Pos.y - Last_Pos.y; j++)
					{
						Add_Point ((int)First_Pos.x - i, (int)First_Pos.y - j, textureNew.GetPixel ((int)First_Pos.x - i, (int)First_Pos.y - j));
						textureNew.SetPixel ((int)First_Pos.x - i, (int)First_Pos.y - j, color);
						Add_Point ((int)Last_Pos.x + i, (int)First_Pos.y - j, textureNew.GetPixel ((int)Last_Pos.x + i, (int)First_Pos.y - j));
						textureNew.SetPixel ((int)Last_Pos.x + i, (int)First_Pos.y - j, color);
					}
				}
				
				//Vertical Lines
				for (int i = 0; i < Tool_Size; i++)
				{
					for (int j = 0; j < First_Pos.x - Last_Pos.x; j++)
					{
						Add_Point ((int)First_Pos.x - j , (int)Last_Pos.y - i, textureNew.GetPixel ((int)First_Pos.x - j, (int)Last_Pos.y - i));
						textureNew.SetPixel ((int)First_Pos.x - j, (int)Last_Pos.y - i, color);
						
						Add_Point ((int)First_Pos.x - j, (int)First_Pos.y + i, textureNew.GetPixel ((int)First_Pos.x - j, (int)First_Pos.y + i));
						textureNew.SetPixel ((int)First_Pos.x - j, (int)First_Pos.y + i, color);
					}
				}
			}
		}
		// Always paints the aimed pixel, so even a zero-size drag leaves a visible dot.
		Add_Point ((int)Last_Pos.x,  (int)Last_Pos.y, textureNew.GetPixel ((int)Last_Pos.x,  (int)Last_Pos.y));
		textureNew.SetPixel ((int)Last_Pos.x,  (int)Last_Pos.y, color);
	}
	
	
}
