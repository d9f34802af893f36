using UnityEngine;
/*
 *  Car.cs
 *  
 *  In charge of the cars behavior and assigning the values they need depending of its type
 */

public class Car : MonoBehaviour{
    //Car renderable parts ereferences
    public SpriteRenderer BodySR, TopSR, WindowSR;
    //Car Speed
    private float Speed = 2f;
    public PathfindingNode NextNode;
    //if has an action to perform in next node, it will be used for flipping direction at certain nodes
    public bool IsActionDone = false;
    public string color = string.Empty;
    //The car's color fades toward grey each time it passes its entry point again, this is the visual identifier of the entry point
    public Color clr;
    public PathfindingNode EntryPoint;
    
    void Start(){
        // Registers before picking a colour so the car is counted by the stop checks of other cars
        // from its first frame; OnDestroy removes it again.
        GameController.obj.Cars.Add(this);
        // Random.Range with ints excludes the upper bound, so 0..3 maps onto the four cases and
        // color is never left empty.
        switch(Random.Range(0,4))
        {
      
            case 0:
                color = "YELLOW";
                this.SetColor(new Color(1f, 1f, 0f));
                break;
            case 1:
                color = "RED";
                this.SetColor(new Color(1f, 0f, 0f));
                break;
            case 2:
                color = "BLUE";
                this.SetColor(new Color(0f, 0f, 1f));
                break;
            case 3:
                color = "GREEN";
                this.SetColor(new Color(0f, 1f, 0f));
                break;
        }
    }
    
    void Update()
    {
        // While not PLAYING the car neither moves nor resolves nodes, so score and errors only
        // change during play.
        if(GameController.obj.GameState != GameStates.PLAYING)
        {
            return;
        }
        // Speed is re-read every frame so a change on GameController applies to cars already on
        // the road.
        Speed = GameController.obj.Speed;
        //Get move towards next node
        this.transform.position = Vector2.MoveTowards(this.transform.position, NextNode.transform.position, Speed * Time.deltaTime);
        // MoveTowards lands exactly on the target once a step covers the remaining distance, so
        // this small tolerance is reached rather than overshot.
        if (Vector2.Distance(this.transform.position, NextNode.transform.position) < 0.001f)
        {
            // IsActionDone is toggled by clicking; when set, ActionNext is preferred over Next,
            // otherwise ActionNext is ignored.
            if (IsActionDone)
            {
                if (NextNode.ActionNext != null)//DO ALTERNATIVE ACTION (LEFT)
                {
                    // At a stop node the car waits while any car, itself included, already heads
                    // for the node it would take; it retries every frame until that car moves on.
                    if (NextNode.stop)
                    {
                        foreach (Car car in GameController.obj.Cars)
                        {
                            if (car.NextNode == NextNode.ActionNext)
                            {
                                return;
                            }
                        }
                    }
                    // Decide next node
                    NextNode = NextNode.ActionNext;

                    //Look at next node
                    Vector3 dif = this.NextNode.transform.position - this.transform.position;
                    dif.Normalize();
                    float rotZ = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
                    // The -180 offset assumes the sprite faces left; e.g. heading right gives rotZ
                    // 0 and a rotation of -180.
                    this.transform.localRotation = Quaternion.Euler(0, 0, rotZ - 180);
                    // Reaching the entry point again pulls every channel 0.15 toward 0.5 and
                    // clamps there, so after four passes a pure colour is grey: 1 to 0.85, 0.7,
                    // 0.55, 0.5 and 0 to 0.15, 0.3, 0.45, 0.5.
                    if (EntryPoint != null && EntryPoint == NextNode)
                    {
                        //Adjust the color so it lightness has color - 0.15f if its color > 0.5f (and vice)
                        // So its color gets to the mid point of the color line
                        if (this.clr.r > 0.5f)
                        {
                            this.clr.r = Mathf.Max(0.5f, this.clr.r - 0.15f);
                        }
                        else
                        {
                            this.clr.r = Mathf.Min(0.5f, this.clr.r + 0.15f);
                        }
                        if (this.clr.g > 0.5f)
                        {
                            this.clr.g = Mathf.Max(0.5f, this.clr.g - 0.15f);
                        }
                        else
                        {
                            this.clr.g = Mathf.Min(0.5f, this.clr.g + 0.15f);
                        }
                        if (this.clr.b > 0.5f)
                        {
                            this.clr.b = Mathf.Max(0.5f, this.clr.b - 0.15f);
                        }
                        else
                        {
                            this.clr.b = Mathf.Min(0.5f, this.clr.b + 0.15f);
                        }
                        this.SetColor(this.clr);
                    }
                    // The first entry point met is kept for the car's life, which is what the
                    // fading above compares against.
                    if (NextNode.IsEntryPoint && EntryPoint == null)
                    {
                        EntryPoint = NextNode;
                    }
                }
                else if (NextNode.Next != null)//DO ALTERNATIVE ACTION (RIGHT)
                {
                    if (NextNode.stop)
                    {
                        foreach (Car car in GameController.obj.Cars)
                        {
                            if (car.NextNode == NextNode.Next)
                            {
                                return;
                            }
                        }
                    }
                    //Decide next
                    NextNode = NextNode.Next;
                    //Look at next node
                    Vector3 dif = this.NextNode.transform.position - this.transform.position;
                    dif.Normalize();
                    float rotZ = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
                    this.transform.localRotation = Quaternion.Euler(0, 0, rotZ - 180);
                    if (EntryPoint != null && EntryPoint == NextNode)
                    {
                      
                        //Adjust the color lightness
                        if (this.clr.r > 0.5f)
                        {
                            this.clr.r = Mathf.Max(0.5f, this.clr.r - 0.15f);
                        }
                        else
                        {
                            this.clr.r = Mathf.Min(0.5f, this.clr.r + 0.15f);
                        }
                        if (this.clr.g > 0.5f)
                        {
                            this.clr.g = Mathf.Max(0.5f, this.clr.g - 0.15f);
                        }
                        else
                        {
                            this.clr.g = Mathf.Min(0.5f, this.clr.g + 0.15f);
                        }
                        if (this.clr.b > 0.5f)
                        {
                            this.clr.b = Mathf.Max(0.5f, this.clr.b - 0.15f);
                        }
                        else
                        {
                            this.clr.b = Mathf.Min(0.5f, this.clr.b + 0.15f);
                        }
                        this.SetColor(this.clr);
                    }
                    if (NextNode.IsEntryPoint && EntryPoint == null)
                    {
                        EntryPoint = NextNode;
                    }
                }
                else //If we got to the end i.e. no action paths so lets continue like normal 'Straight ahead' movement
                {
                    //Calculate if it's a good or bad car
                    if (this.color == NextNode.Color)
                    {
                        GameController.obj.Score += 1.0f;
                    }
                    else
                    {
                        GameController.obj.Errors += 1.0f;
                    }
                    // Destroying here triggers OnDestroy, which takes the car out of the shared
                    // list.
                    Destroy(this.gameObject);
                }
            }
            else//Just continue to the end
            {
                if(NextNode.Next != null)
                {
                    if (NextNode.stop)
                    {
                        foreach (Car car in GameController.obj.Cars)
                        {
                            if (car.NextNode == NextNode.Next)
                            {
                                return;
                            }
                        }
                    }
                    //Decide next node
                    NextNode = NextNode.Next;
                    //Look at next node
                    Vector3 dif = this.NextNode.transform.position - this.transform.position;
                    dif.Normalize();
                    float rotZ = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
                    this.transform.localRotation = Quaternion.Euler(0, 0, rotZ - 180);
                    if (EntryPoint != null && EntryPoint == NextNode)
                    {
                        
                        //Adjust color lightness
                        if (this.clr.r > 0.5f)
                        {
                            this.clr.r = Mathf.Max(0.5f, this.clr.r - 0.15f);
                        }
                        else
                        {
                            this.clr.r = Mathf.Min(0.5f, this.clr.r + 0.15f);
                        }
                        if (this.clr.g > 0.5f)
                        {
                            this.clr.g = Mathf.Max(0.5f, this.clr.g - 0.15f);
                        }
                        else
                        {
                            this.clr.g = Mathf.Min(0.5f, this.clr.g + 0.15f);
                        }
                        if (this.clr.b > 0.5f)
                        {
                            this.clr.b = Mathf.Max(0.5f, this.clr.b - 0.15f);
                        }
                        else
                        {
                            this.clr.b = Mathf.Min(0.5f, this.clr.b + 0.15f);
                        }
                        this.SetColor(this.clr);
                    }
                    if (NextNode.IsEntryPoint && EntryPoint == null)
                    {
                        EntryPoint = NextNode;
                    }
                }
                else
                {
                    //Since it goes to the end destroy, We calculate if the car color was correct or not (not was also when going to an action)
                    if (this.color == NextNode.Color)
                    {
                        GameController.obj.Score += 1.0f;
                    }
                    else
                    {
                        GameController.obj.Errors += 1.0f;
                    }
                    Destroy(this.gameObject);
                }
            }
        }
    }
    
    public void SetColor(Color color)
    {
        this.clr = color;
        BodySR.color = color;
        TopSR.color = color;
    }

    /// <summary>
    /// Each click flips the choice; the window tint shows which branch the car will take.
    /// </summary>
    void OnMouseDown()
    {
        //Togle action on the car (for flipping)
        IsActionDone = !IsActionDone;
        if (IsActionDone)
        {
            WindowSR.color = new Color(0.68235296f, 0.6901961f, 1f);
        }
        else
        {
            WindowSR.color = new Color(0.68235296f, 1, 0.9843137f);
        }
    }

    void OnDestroy()
    {
        // Without this removal the stop checks would keep comparing against destroyed cars.
        GameController.obj.Cars.Remove(this);
    }
}
