/*
 * Runs one puzzle block: it moves the block in a direction, turns it by 90 degrees, presses its
 * switch button and plays the highlight and end-of-level animations. Before a move or turn it asks
 * the child wall, pin and pattern components how far the block may go or how their sides change.
 * Pins are detached while the block tweens and reattached when the tween completes. The game is
 * paused at the start of a player move or turn and resumed in the tween callbacks, after the
 * solution manager has rechecked the board and tested for a win.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
//manage element(cube with lookmesh and wall managers ternign up)
[System.Serializable]
public class ElementManager : MonoBehaviour
{
  //cube with altogether:
      public bool canRotateAll;
      /// <summary>
      /// When true, a whole-block turn calls RotateAllPins on each pin instead of detaching and
      /// reattaching them.
      /// </summary>
      public bool rotateWithPin;
      /// <summary>
      /// When true, the connectors are hidden in Awake, the corridor and pattern resets are
      /// skipped, and highlighting is forwarded to the lines managers.
      /// </summary>
      public bool noLines;
  private bool isSelected;
  public Transform lookMesh;
  //ya 3m loop 3la el wall mangers kolaha wa afo el pinmanagers kolaha
  public WallManager[] wallManagers;
  public PinManager[] pinManagers;
  public CorridorManager[] corridorManagers;
  public Game_Manager gameManager;
  public LinesManager[] linesManagers;
  private SolutionManager solutionManager;
  private PatternChecker[] patternCheckers;
  public bool isRotator;
  public Material basicMaterial;
  public Material higlightMaterial;
  private Renderer renderer;
  private Connector[] connectors;
  private float snapTo;
  private SwitchButton switchButton;
  private float switchButtonZ;
  //a3ml el active bta3tha false law el noLine true

  private float moveSpeed;
  private Transform switchButtonTransform;
  private bool iSswitchButton = false;
  /// <summary>
  /// Bit mask that selects only layer 9.
  /// </summary>
  int layerMaskElement = 1 << 9;


  /// <summary>
  /// Fills the cached child arrays that Move, Rotate and Highlight use later, so children added
  /// after this runs are only seen by methods that query again, such as Check and RotateEditor.
  /// </summary>
  private void Awake()
  {
      connectors = GetComponentsInChildren<Connector>();
    if (noLines){
        for (int i = 0; i < connectors.Length; i++)
        {
            connectors[i].gameObject.SetActive(false);
        }
    }

    basicMaterial = Resources.Load("Materials/White_Box", typeof(Material)) as Material;
    higlightMaterial = Resources.Load("Materials/White_Box_Pressed", typeof(Material)) as Material;

    lookMesh = transform.Find("LookMesh");
    gameManager = GameObject.FindObjectOfType<Game_Manager>();

    wallManagers = GetComponentsInChildren<WallManager>();
    pinManagers = GetComponentsInChildren<PinManager>();
    moveSpeed = gameManager.GetMoveSpeed();
    corridorManagers = GetComponentsInChildren<CorridorManager>();
    linesManagers = GetComponentsInChildren<LinesManager>();
    solutionManager = GameObject.FindObjectOfType<SolutionManager>();
    patternCheckers = GetComponentsInChildren<PatternChecker>();
    renderer = lookMesh.GetComponent<Renderer>();
    // Every block is placed at the same depth, whatever z it had in the scene.
    transform.position = new Vector3(transform.position.x, transform.position.y, 0.12f);
  }
  /// <summary>
  /// The switch button fields stay unset unless a child SwitchButton exists, so PressSwitchButton
  /// relies on this block having one.
  /// </summary>
  private void Start()
  {    
    if(transform.GetComponentInChildren<SwitchButton>()!=null){
      switchButton = transform.GetComponentInChildren<SwitchButton>();
      iSswitchButton = true;
      switchButtonTransform = switchButton.GetButtonTransform();
    }
  }
  /// <summary>
  /// Queries the children on each call instead of returning the array cached in Awake.
  /// </summary>
  public PatternChecker[] GetPatternCheckers()
  {
    return GetComponentsInChildren<PatternChecker>();
  }
  public WallManager[] GetWallManagers()
  {
    return GetComponentsInChildren<WallManager>();
  }
  /// <summary>
  /// Turns the block at once, with no tween. It queries its children again first, so it does not
  /// depend on Awake having run. Patterns and walls are updated before the turn, and pins are
  /// detached only while the angle changes, so they keep their world position.
  /// </summary>
  public void RotateEditor()
  {
    patternCheckers = GetComponentsInChildren<PatternChecker>();
    wallManagers = GetComponentsInChildren<WallManager>();
    pinManagers = GetComponentsInChildren<PinManager>();
    
    for (int i = 0; i < patternCheckers.Length; i++)
        {
          patternCheckers[i].ChangePatternAfterRotationEditor();
        }
    for (int i = 0; i < wallManagers.Length; i++)
        {
          wallManagers[i].ChangeSidesAfterRotationEditor();
        }
    //2wel kol el pins a3mlha unparent b3den afo el element el ashli tla3
    for (int i = 0; i < pinManagers.Length; i++){
      pinManagers[i].UnParentEditor();
    }
    // Subtracting 90 from z turns the block one quarter clockwise, the same step that the tweened
    // turns apply.
    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - 90f);
    for (int i = 0; i < pinManagers.Length; i++){
      pinManagers[i].GoBackToParent();
    }
  }

  public bool IsSwitchButton(){
    return iSswitchButton;
  }
  public bool isNoLine(){
    return noLines;
  }
  public bool IsRotator(){
    return isRotator;
  }
  /// <summary>
  /// Whole-block turn, used only when canRotateAll is set. Unlike Rotate, it does not pause the
  /// game and does not test for a win when it finishes.
  /// </summary>
  public void RotateAll()
  {
    if(!canRotateAll){
      return;
    }
    for (int i = 0; i < patternCheckers.Length; i++)
    {
      patternCheckers[i].ChangePatternAfterRotation();
    }
    for (int i = 0; i < wallManagers.Length; i++)
    {
      wallManagers[i].ChangeSidesAfterRotation();
    }
    if (!rotateWithPin){
      for (int i = 0; i < pinManagers.Length; i++)
      {
        pinManagers[i].UnParent();
      }
    }
    else{
      for (int i = 0; i < pinManagers.Length; i++)
      {
        pinManagers[i].RotateAllPins();
      }
    }
    FirstCheckAndUnhighlight();
    // LocalAxisAdd adds -90 degrees to the current angle, so repeated calls keep turning the block
    // by a quarter each time.
    transform.DOLocalRotate(new Vector3(0, 0,-90), 0.34f, RotateMode.LocalAxisAdd).OnComplete(SnapRotateAll);
  }
  /// <summary>
  /// Player turn: the game stays paused from here until SnapRotate runs when the 0.08 second tween
  /// completes.
  /// </summary>
  public void Rotate()
  {
    MasterAudio.PlaySound("block-rotate");
    gameManager.Pause(true);
    //ba3d ma a7nii mn element tania hay3mla check lel patternChecker hwa ya3mla check lel corridor elzmnaha:
    for (int i = 0; i < patternCheckers.Length; i++)
    {
      patternCheckers[i].ChangePatternAfterRotation();
    }
    //ba3d ma a7nii mn element tania hay3mla change lel wall elzmnaha:
    for (int i = 0; i < wallManagers.Length; i++)
    {
      wallManagers[i].ChangeSidesAfterRotation();
    }
    //bi2wl kol ana a3mlha unparent:
    for (int i = 0; i < pinManagers.Length; i++)
    {
      pinManagers[i].UnParent();
    }
    //2wwl ma ab2a wa incomplete a7oto unhighlighted(el a5ood mno el corridor wa a7oto deha fel pattern list) wa afo unconnected highlited:
    FirstCheckAndUnhighlight();
    //bab2a 3mlt rotate
    transform.DOLocalRotate(new Vector3(0, 0,-90), 0.08f, RotateMode.LocalAxisAdd).OnComplete(SnapRotate);
  }
  /// <summary>
  /// Tween callback for Rotate. It validates the board and tests for a win before the pins are
  /// reattached and the game is resumed.
  /// </summary>
  public void SnapRotate()
  {
    //I dawa tani aprove el changes elli a7nta 3mltha
    solutionManager.Check();
    solutionManager.IsWin();
    for (int i = 0; i < pinManagers.Length; i++)
    {
      pinManagers[i].GoBackToParent();
    }
    gameManager.Pause(false);
  }
  /// <summary>
  /// Tween callback for RotateAll. It only rechecks corridors, and it reattaches pins only when
  /// they were detached, not when they were turned with the block.
  /// </summary>
  public void SnapRotateAll()
  {
    solutionManager.CheckCorridors();
    if (!rotateWithPin){
      for (int i = 0; i < pinManagers.Length; i++)
      {
        pinManagers[i].GoBackToParent();
      }
    }
  }
  /// <summary>
  /// Pushes the button 1.9 units along local z over 0.1 seconds and then back to the z saved in
  /// switchButtonZ. Only a false result from Press resumes the game, once the return tween ends.
  /// </summary>
  public void PressSwitchButton()
  {
    gameManager.Pause(true);
    switchButtonZ = switchButtonTransform.localPosition.z;
    if(switchButton.Press()){
      switchButtonTransform.DOLocalMoveZ(switchButtonZ + 1.9f, 0.1f).OnComplete(()=>{
      PressSwitchButtonComplete(false);
      });
    }else{
      switchButtonTransform.DOLocalMoveZ(switchButtonZ + 1.9f, 0.1f).OnComplete(()=>{
      PressSwitchButtonComplete(true);
      });
    }
  }
  public void PressSwitchButtonComplete(bool areWeUnpousing){
    if(areWeUnpousing){
      switchButtonTransform.DOLocalMoveZ(switchButtonZ, 0.05f).OnComplete(Unpouse);
    }else{
      switchButtonTransform.DOLocalMoveZ(switchButtonZ, 0.05f);
    }
  }
  /// <summary>
  /// Swaps the look mesh material between the two materials loaded in Awake. The click sound plays
  /// only when highlighting with endSound set.
  /// </summary>
  public void Highlight(bool highlight, bool endSound)
  {
    if (highlight)
    {
      renderer.material = higlightMaterial;
      if(noLines && linesManagers.Length>0){
        for (int i = 0; i < linesManagers.Length; i++)
        {
          linesManagers[i].HighlightNoLines(true);
        }
      }
      if(endSound){
        MasterAudio.PlaySound("click");
      }
    }
    else
    {
      renderer.material = basicMaterial;
      if(noLines && linesManagers.Length>0){
        for (int i = 0; i < linesManagers.Length; i++)
        {
          linesManagers[i].HighlightNoLines(false);
        }
      }
    }
  }
  /// <summary>
  /// Blocks whose BlockerManager reports blocked skip the end animation.
  /// </summary>
  public void EndAnimation(float delay)
  {
    if(GetComponent<BlockerManager>()!=null && GetComponent<BlockerManager>().IsBlocked()){
      return;
    }
    StartCoroutine("Fade",delay);
  }
    IEnumerator Fade(float delay)
  {
    yield return new WaitForSeconds(delay);
    // Five loops of a 0.15 second move out to z -1.5 and a 0.15 second move back give 1.5 seconds
    // of blinking after the delay. The block is highlighted after each move out and cleared after
    // each return.
    Sequence endSeq = DOTween.Sequence().SetLoops(5);
    endSeq.Append(transform.DOLocalMoveZ(-1.5f,0.15f).OnComplete(()=>{Highlight(true,true);}));
    endSeq.Append(transform.DOLocalMoveZ(0,0.15f).OnComplete(()=>{Highlight(false,true);}));
  }
  void PlayClick()
  {
    MasterAudio.PlaySound("click");
  }
  //Method bitcheck law el element hayina3am wala la 3a sa3n airection
  public bool Check(Direction direction)
  {
    //Shta8al a3mil pause lel game
    gameManager.Pause(true);
    //Akber mesafa mumkin yo5otha elelement 
    pinManagers = GetComponentsInChildren<PinManager>();
    // Unit step along the grid. It stays zero for any direction not listed.
    Vector3 movetoVector = new Vector3(0, 0, 0);
    if (direction == Direction.Right)
    {
      movetoVector = new Vector3(1f, 0, 0);
    }
    else if (direction == Direction.Left)
    {
      movetoVector = new Vector3(-1f, 0, 0);
    }
    else if (direction == Direction.Up)
    {
      movetoVector = new Vector3(0, 1f, 0);
    }
    else if (direction == Direction.Down)
    {
      movetoVector = new Vector3(0, -1f, 0);
    }

    //3shan t3rf 2etkheles Wkam block yatagreb
    int distance = 999;
    int checkWall = CheckWalls(direction);
    int checkPin = 999;
    if(pinManagers.Length > 0){
      checkPin = CheckPin(direction);
      for (int i = 0; i < pinManagers.Length; i++)
      {
        pinManagers[i].CheckHole(direction);
      }
    }
    if (checkWall < distance)
    {
      distance = checkWall;
    }
    if (checkPin < distance)
    {
      distance = checkPin;
    }
    if (distance == 0)
    {
      ShakeMesh(direction);
    }
    else
    {
        Move(movetoVector, distance);
    }
    if(distance == 0){
      return false;
    }
    else{
      return true;
    }
  }
  private void ShakeLines(Direction direction){
    if(linesManagers.Length>0){
      for (int i = 0; i < linesManagers.Length; i++)
        {
          linesManagers[i].ShakeLines(direction);
        }
    }
  }
  //In case that the player cant move that element and it will be blocked
  private void ShakeMesh(Direction direction)
  {
    MasterAudio.PlaySound("block-blocked");
    Vector3 lookPoz = lookMesh.transform.position;
    Sequence seq = DOTween.Sequence();
    ShakeLines(direction);
    if(direction == Direction.Up){
      seq.Append(lookMesh.DOMove(lookPoz+new Vector3(0, 0.7f, 0),.2f)).SetEase(Ease.OutBounce);
      seq.Append(lookMesh.DOMove(lookPoz,0.1f)).OnComplete(Unpouse);
    }
    if(direction == Direction.Down){
      seq.Append(lookMesh.DOMove(lookPoz+new Vector3(0, -0.7f, 0),.2f)).SetEase(Ease.OutBounce);
      seq.Append(lookMesh.DOMove(lookPoz,0.1f)).OnComplete(Unpouse);
    }
    if(direction == Direction.Left){
      seq.Append(lookMesh.DOMove(lookPoz+new Vector3(-0.7f, 0, 0),.2f)).SetEase(Ease.OutBounce);
      seq.Append(lookMesh.DOMove(lookPoz,0.1f)).OnComplete(Unpouse);
    }
    if(direction == Direction.Right){
      seq.Append(lookMesh.DOMove(lookPoz+new Vector3(0.7f, 0, 0),.2f)).SetEase(Ease.OutBounce);
      seq.Append(lookMesh.DOMove(lookPoz,0.1f)).OnComplete(Unpouse);
    }
  }
  
  // This method will be called as the player moves the block
  private void Move(Vector3 moveDirection, int distance)
  {
    if(GetComponent<BlockerManager>()){
      MasterAudio.PlaySound("block-move-big");
    }else{
      MasterAudio.PlaySound("block-move-small");
    }
     if (pinManagers.Length > 0){
   
      for (int i = 0; i < pinManagers.Length; i++)
      {
        pinManagers[i].UnParent();
      }
    }
    FirstCheckAndUnhighlight();
     transform.DOMove(transform.position + moveDirection * distance, distance / moveSpeed).OnComplete(()=>{AfterMove(distance);});
  }
  /// <summary>
  /// Before a change, resets corridor state and removes highlights of unconnected pieces, then runs
  /// the pattern first checks. Blocks without lines skip all of this.
  /// </summary>
  public void FirstCheckAndUnhighlight(){
    if (noLines){
      return;
    }
    for (int i = 0; i < corridorManagers.Length; i++)
    {
      corridorManagers[i].ConnectionsCantBeClosed();
      corridorManagers[i].SetInClosedPattern(false);
    }
    solutionManager.UnHiglightUnconnected();
    FirstCheckAndUnpattern();
  }
  public void FirstCheckAndUnpattern()
  { 
    if (noLines){
      return;
    }
    for (int i = 0; i < patternCheckers.Length; i++)
    {
      patternCheckers[i].FirstCheck();
    }
  }
  void Unpouse(){
    gameManager.Pause(false);
  }
   IEnumerator UnpouseDelay()
  {
    yield return new WaitForSeconds(0.1f);
    gameManager.Pause(false);
  }
  //Done with the moving will check for deactiving corridors and also for the game to be resumited 
  private void AfterMove(int distance)
  {
    if(pinManagers.Length > 0){
      for (int i = 0; i < pinManagers.Length; i++)
      {
        pinManagers[i].GoBackToParent();
      }
    }
    if(pinManagers.Length > 0){
    for (int i = 0; i < pinManagers.Length; i++)
      {
      pinManagers[i].TryDestroySelf();
      }
    }
    solutionManager.Check();
    solutionManager.IsWin();
    Unpouse();
  }
  
  //Walls and pins are discussed in their own class and are child of this class
  private int CheckWalls(Direction direction)
  {
    int distance = 999;
    for (int i = 0; i < wallManagers.Length; i++)
    {
      int temp = wallManagers[i].CheckWalls(direction);
      if (temp < distance)
      {
        distance = temp;
      }
    }
    return distance;
  }
  /// <summary>
  /// Same minimum as CheckWalls, taken over the pins.
  /// </summary>
  private int CheckPin(Direction direction)
  {
    int distance = 999;
    for (int i = 0; i < pinManagers.Length; i++)
    {
      int temp = pinManagers[i].Check(direction);
      if (temp < distance)
      {
        distance = temp;
      }
    }
    return distance;
  }
}
