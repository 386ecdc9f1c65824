/*
 * Drives a 2D enemy each frame by steering a CorgiController left or right according to the
 * behaviour trees its inspector flags select. Update stops everything while the GameManager
 * forbids movement or a sighting reaction is playing, builds a door map from the room once, then
 * runs the monster, familiar and animal trees. Each tree calls sensing methods that cast
 * horizontal rays both ways and set shared flags plus _direction and _distance, then hands off to
 * WalkAIRay or WalkAIPosition, which apply force, flip the sprite and feed the animator.
 * Coroutines supply the timing: stamina recovery, attack length, a periodic passive reroll, a
 * delayed hideout lookup and a short freeze after spotting the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace MoreMountains.CorgiEngine

{
    /// <summary>
    /// Update calls all three trees every frame and each checks only its own flag, so setting more
    /// than one of monster, familiar and animal runs several trees in the same frame.
    /// </summary>
    public class MonsterAI : MonoBehaviour
    {
        public float Speed;
        protected float _canFireIn;
        protected Vector2 _direction;
        /// <summary>
        /// Distance to the current target, written by whichever sensing or walking method ran last;
        /// WalkAIRay compares it with StopDistance to decide between moving and acting.
        /// </summary>
        public float _distance;
        protected CorgiController _controller;
        public Animator _animator;
        /// <summary>
        /// -1 when the art faces right, otherwise 1; it multiplies the x scale so the flips in
        /// WalkAIPosition and WalkAIRay match the sprite's native direction.
        /// </summary>
        protected int _facingModifier;
        
        //monsterType
        [Header("Set the Monster Type")]
        public bool monster;
        public bool familiar;
        public bool leprachaun;
        public bool animal;
        public bool seePlayer;
        public bool seeWeapon;
        public bool seeFurn;
        public bool followPlayer;
        /// <summary>
        /// Starting value and ceiling of staminaAmount: each attack costs one point and
        /// RoutineRecStamina returns one every five seconds.
        /// </summary>
        public int maxStamina;
        /// <summary>
        /// Shown when an attack brings stamina to zero and hidden again on every recovery tick.
        /// </summary>
        public  GameObject sweat;
        /// <summary>
        /// One random clip plays on a sighting; RoutineSetPassive indexes this array for animals
        /// without checking its length, so animals need at least one entry.
        /// </summary>
        public AudioClip[] seeClip;

        //stuffAI
        public GameObject hideout;
        public GameObject lastCharacter;
        /// <summary>
        /// True once WalkMap has rolled a door index in randomEntrance whose slot in doors is not
        /// null.
        /// </summary>
        [HideInInspector] public bool choosedEntrance;
        [HideInInspector] public bool enterUp;
        /// <summary>
        /// Set after the first GetMap call even when its ray hit no room, so the map is never
        /// rebuilt by this class.
        /// </summary>
        [HideInInspector] public bool getMap;
        /// <summary>
        /// Switches the trees from CheckRooms to WalkMap; it is set when a Platforms collider lies
        /// within one unit or the check target is reached, and nothing in this class clears it.
        /// </summary>
        [HideInInspector] public bool roomChecked;
        [HideInInspector] public bool startCheckRoom;
        [HideInInspector] public bool sortFurn;
        /// <summary>
        /// Index into doors that GetMap may null out so the wander step cannot pick it; it only
        /// takes effect when the room has more than one door.
        /// </summary>
        [HideInInspector] public int lastDoor;
        [HideInInspector] public int staminaAmount;
        /// <summary>
        /// Cleared at the start of every SearchPlayer and set by WalkAIRay only when an armed enemy
        /// sees the player within StopDistance, so it lasts at most one frame unless re-earned.
        /// </summary>
        [HideInInspector] public bool isAttacking;
        /// <summary>
        /// Must be positive: RoutineAttack divides by it. It also sets the animator speed and the
        /// movement speed during an attack.
        /// </summary>
        [HideInInspector] public float weaponWeight;
        /// <summary>
        /// Only GetMap assigns this, and CheckRooms reads its position, so GetMap must have hit a
        /// Room collider before a room check starts.
        /// </summary>
        GameObject room;
        /// <summary>
        /// Slot 0 is the left door, 1 the right and 2 the up door; GetMap writes all three, so the
        /// array needs at least three elements. A null slot means that door is unavailable.
        /// </summary>
        public GameObject[] doors;
        /// <summary>
        /// The weapon or furniture the sensing methods last chose; SearchPlayer clears it.
        /// </summary>
        GameObject targetObject;
        GameObject gameManager;
        bool startCount;
        bool firstCheck;
        /// <summary>
        /// Enables the furniture ray; it is set by the one-time furniture roll or by stalking
        /// toward a hideout, and cleared by a sighting or after furniture is opened.
        /// </summary>
        bool willOpen;
        /// <summary>
        /// Blocks a new attack until RoutineAttack finishes.
        /// </summary>
        bool attacked;
        /// <summary>
        /// Keeps only one stamina recovery coroutine running at a time.
        /// </summary>
        bool recSta;
        bool alreadyOpen;
        /// <summary>
        /// Rerolled with even odds every 25 to 34 seconds by RoutineSetPassive.
        /// </summary>
        bool passiveState;
        /// <summary>
        /// Lets the sighting sound and freeze happen once, until StalkPlayer re-arms them.
        /// </summary>
        bool isSFX;
        /// <summary>
        /// While true, Update zeroes movement and skips the trees, and no new attack can start.
        /// </summary>
        bool isStop;
        int randomEntrance;
        int randomSide;
        int randomFurnChoose;
        int lastDoorPlayer;
        /// <summary>
        /// Counts room-check targets picked since the last passive reroll; above seven, a passive
        /// familiar stands still instead of exploring.
        /// </summary>
        int passiveCheck;
        /// <summary>
        /// Base Speed captured in Start; RoutineAttack restores it after the attack boost.
        /// </summary>
        float maxSpeed;
        Vector2 vectorPositionCheck;

        //Corgi
        public float ViewDistance = 10f;
        public bool CharacterFacingRight = true;
        /// <summary>
        /// Within this distance WalkAIRay stops pushing and acts: it flags an attack, picks up a
        /// weapon or opens furniture.
        /// </summary>
        public float StopDistance = 1f;
        /// <summary>
        /// Added to the position to form the origin of every ray this class casts.
        /// </summary>
        public Vector2 ShootOriginOffset = Vector2.zero;

        /// <summary>
        /// Caches components and the game manager, which Update uses without a null check, and
        /// starts the passive reroll loop that keeps restarting itself.
        /// </summary>
        protected virtual void Start()
        {
            
            _controller = GetComponent<CorgiController>();
            _animator = GetComponentInChildren<Animator>();
            _direction = Vector2.right;
            
            if (CharacterFacingRight)
            {
                _facingModifier = -1;
            }
            else
            {
                _facingModifier = 1;
            }
            // Enemies start with full stamina.
            staminaAmount = maxStamina;

            maxSpeed = Speed;
            // Looked up by name, so an object called GameManagers with a GameManager component
            // must exist or every Update throws.
            gameManager = GameObject.Find("GameManagers");
            StartCoroutine(RoutineSetPassive());
        }

        /// <summary>
        /// The stamina check sits outside the movement gate, so stamina keeps recovering while the
        /// game is paused or the enemy is frozen.
        /// </summary>
        protected virtual void Update()
        {
            bool canMove = gameManager.GetComponent<GameManager>().CanMove;
            if(!canMove || isStop){
                _controller.SetHorizontalForce(0f);
                _animator.SetFloat("Speed", 0f);
            }
            if (canMove && !isStop)
            {
                // The map is built on the first frame movement is allowed, before the trees run,
                // so CheckRooms and WalkMap have room and doors to work with.
                if (!getMap)
                {
                    GetMap();
                }
                MonsterTree();
                FamiliarTree();
                AnimalTree();
            }
            if (!recSta && staminaAmount < maxStamina)
            {
                recSta = true;
                StartCoroutine(RoutineRecStamina());
            }
        }

        /// <summary>
        /// Priority runs from seeing and attacking the player, to stalking after losing sight, to
        /// grabbing a better weapon, to opening furniture, to checking the room and then wandering
        /// to a door. With no stamina left the tree only clears isStop and issues no movement.
        /// </summary>
        void MonsterTree()
        {
            if (monster)
            {
                if (staminaAmount > 0)
                {
                    SearchPlayer();
                    AttackPlayer();
                }
                else
                {
                    isStop = false;
                }

                // followPlayer stays set after sight is lost, so the monster keeps stalking until
                // RoutineGetHideout finds the character inactive with no hideout.
                if (followPlayer && !seePlayer && staminaAmount > 0)
                {
                    StalkPlayer();
                }
               
                // Each lower step runs only if the one above found nothing: seeWeapon is
                // recomputed every frame, while seeFurn carries over until the furniture is opened
                // or a sighting clears it.
                if (!seePlayer && !followPlayer && staminaAmount > 0)
                {
                    SearchWeapon();
                    if (!seeWeapon)
                    {
                        SearchFurns();
                        if (!seeFurn)
                        {
                            if (!roomChecked)
                            {
                                CheckRooms();
                            }
                            // This is a separate if, not an else, so a CheckRooms call that sets
                            // roomChecked lets WalkMap run in the same frame.
                            if (roomChecked)
                            {
                                WalkMap();
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Familiars hunt and attack only while not passive, and never stalk or look for weapons or
        /// furniture. While passive they either stand still or keep exploring.
        /// </summary>
        void FamiliarTree()
        {
            if (familiar)
            {
                if (!passiveState && staminaAmount > 0)
                {
                    SearchPlayer();
                    AttackPlayer();

                    if (!seePlayer)
                    {
                        if (!roomChecked)
                        {
                            CheckRooms();
                        }
                        if (roomChecked)
                        {
                            WalkMap();
                        }
                    }
                }
                if (passiveState)
                {
                    // Leprachauns always idle when passive. Other familiars idle once more than
                    // seven room checks have been picked since the last reroll.
                    if (leprachaun || passiveCheck > 7)
                    {
                        _controller.SetHorizontalForce(0f);
                        _animator.SetFloat("Speed", 0f);
                    }
                    else
                    {
                        if (!roomChecked)
                        {
                            CheckRooms();
                        }
                        if (roomChecked)
                        {
                            WalkMap();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Animals never search or attack: they stand still while passive and explore rooms
        /// otherwise.
        /// </summary>
        void AnimalTree()
        {
            if (animal)
            {
                if (passiveState)
                {
                    _controller.SetHorizontalForce(0f);
                    _animator.SetFloat("Speed", 0f);
                }
                else
                {
                    if (!roomChecked)
                    {
                        CheckRooms();
                    }

                    if (roomChecked)
                    {
                        WalkMap();
                    }
                }

            }

        }


        /// <summary>
        /// Casts a Player-layer ray each way. The right ray is handled second, so when both hit,
        /// its direction, distance and character win. An armed enemy turns toward the player; an
        /// unarmed one (no prop, or rank 0) drops the chase flags and turns the other way. Each hit
        /// resets hideout and restarts the hideout lookup.
        /// </summary>
        void SearchPlayer()
        {
            // Reset on every call, so seePlayer reflects only this frame's rays.
            seePlayer = false;
            isAttacking = false;

            Vector2 rayOrigin = new Vector2(transform.position.x + ShootOriginOffset.x, transform.position.y + ShootOriginOffset.y);
            RaycastHit2D hitLeft = CorgiTools.CorgiRayCast(rayOrigin, -Vector2.right, ViewDistance, 1 << LayerMask.NameToLayer("Player"), true, Color.gray, true);
            if (hitLeft)
            {
                seePlayer = true;
                followPlayer = true;
                hideout = null;
                StartCoroutine(RoutineGetHideout());
                seeFurn = false;
                willOpen = false;
                enterUp = false;
                
                // The freeze and sound play only for an armed enemy and only once until
                // StalkPlayer clears isSFX.
                if(!isSFX && GetComponent<PropsEnemy>().currentPropItem != null)
                {
                    isSFX = true;
                    StartCoroutine(RoutineSawPlayer());
                    if (seeClip.Length > 0)
                    {
                        SoundManager.Instance.PlaySound(seeClip[Random.Range(0, seeClip.Length)], transform.position);
                    }
                }

                // Example: the player is on the left and the prop has rank 0, so _direction
                // becomes right and the enemy moves away from the player.
                if (GetComponent<PropsEnemy>().currentPropItem == null || GetComponent<PropsEnemy>().currentPropItem.GetComponent<ItemCollide>().rank == 0)
                {
                    seePlayer = false;
                    seeFurn = false;
                    followPlayer = false;
                    _direction = Vector2.right;
                }
                else
                {
                    _direction = -Vector2.right;
                }

                // Used by WalkAIRay below to decide whether the enemy has closed in.
                _distance = hitLeft.distance;
                lastCharacter = hitLeft.collider.gameObject;
                StartCoroutine(RoutineGetHideout());
                
            }

            // Mirrors the left ray; when both rays hit, these values overwrite the left ones.
            RaycastHit2D hitRight = CorgiTools.CorgiRayCast(rayOrigin, Vector2.right, ViewDistance, 1 << LayerMask.NameToLayer("Player"), true, Color.gray, true);
            if (hitRight)
            {
                seePlayer = true;
                followPlayer = true;
                hideout = null;
                StartCoroutine(RoutineGetHideout());
                seeFurn = false;
                willOpen = false;
                enterUp = false;

                if (!isSFX && GetComponent<PropsEnemy>().currentPropItem != null)
                {
                    isSFX = true;
                    StartCoroutine(RoutineSawPlayer());
                    if (seeClip.Length > 0)
                    {
                        SoundManager.Instance.PlaySound(seeClip[Random.Range(0, seeClip.Length)], transform.position);
                    }
                }

                if (GetComponent<PropsEnemy>().currentPropItem == null || GetComponent<PropsEnemy>().currentPropItem.GetComponent<ItemCollide>().rank == 0)
                {
                    seePlayer = false;
                    seeFurn = false;
                    followPlayer = false;
                    _direction = -Vector2.right;
                }
                else
                {
                    _direction = Vector2.right;
                }

                _distance = hitRight.distance;
                lastCharacter = hitRight.collider.gameObject;
                StartCoroutine(RoutineGetHideout());
                
            }

            // targetObject and a weapon walk in progress are cleared so WalkAIRay gets null; with
            // seePlayer set it never picks up or opens that object, it only closes in and flags an
            // attack.
            if (seePlayer)
            {
                targetObject = null;
                seeWeapon = false;
                WalkAIRay(targetObject);
            }
        }

        /// <summary>
        /// Runs after sight is lost. If a hideout is known, it walks there with willOpen set, and
        /// because RoutineGetHideout also set seeFurn, WalkAIRay opens the hideout on arrival.
        /// Otherwise it walks to the door the character last used, read from its CharacterBehavior.
        /// </summary>
        void StalkPlayer()
        {
            
            // Re-arms the sighting freeze and sound for the next time the player is seen.
            isSFX = false;
            
            if (hideout != null)
            {
                if (transform.position.x - hideout.transform.position.x < 0)
                {
                    _direction = Vector2.right;
                }
                else
                {
                    _direction = -Vector2.right;
                }

                // Straight-line distance, so the height difference also counts against
                // StopDistance.
                _distance = Vector2.Distance(transform.position, hideout.transform.position);
                willOpen = true;
                WalkAIRay(hideout);
            }

            if (hideout == null && lastCharacter.activeSelf)
            {
                
                lastDoorPlayer = lastCharacter.GetComponent<CharacterBehavior>().currentLastDoor;
                // Index 2 is the up door, the same slot GetMap fills from doorUp.
                if(lastDoorPlayer == 2)
                {
                    enterUp = true;
                }
                // The index comes from the character and must be 0 to 2; the door must also exist
                // in this room's map.
                if (doors[lastDoorPlayer] != null)
                {
                    WalkAIPosition(doors[lastDoorPlayer].transform.position, "FollowPlayer");
                }

            }
        }

        /// <summary>
        /// Starts one attack only when WalkAIRay flagged isAttacking and no attack or freeze is in
        /// progress. Example: weaponWeight 2 gives animator speed 2, Speed 2.6 and an attack
        /// lasting 0.25 seconds, after which RoutineAttack restores the defaults.
        /// </summary>
        void AttackPlayer()
        {
            if (isAttacking && !attacked && !isStop)
            {
                attacked = true;
                _animator.SetBool("MeleeAttacking", true);
                
                _animator.speed = weaponWeight;
                Speed = 1.3f * weaponWeight;
                StartCoroutine(RoutineAttack());
            }
        }

        /// <summary>
        /// Every Prop hit must carry MeleeWeapon and ItemCollide components. A candidate qualifies
        /// when its CollisionMask equals the "Nothing" mask, its rank is above zero, and its rank
        /// beats the held prop (or nothing is held). When both sides qualify, the right one wins.
        /// </summary>
        void SearchWeapon()
        {
            seeWeapon = false;
            Vector2 rayOrigin = new Vector2(transform.position.x + ShootOriginOffset.x, transform.position.y + ShootOriginOffset.y);
            RaycastHit2D hitLeft = CorgiTools.CorgiRayCast(rayOrigin, -Vector2.right, ViewDistance, 1 << LayerMask.NameToLayer("Prop"), true, Color.gray, true);
            if (hitLeft && hitLeft.collider.gameObject.GetComponent<MeleeWeapon>().CollisionMask == LayerMask.GetMask("Nothing") && hitLeft.collider.gameObject.GetComponent<ItemCollide>().rank > 0)
            {
                if (GetComponent<PropsEnemy>().currentPropItem == null || hitLeft.collider.gameObject.GetComponent<ItemCollide>().rank > GetComponent<PropsEnemy>().currentPropItem.GetComponent<ItemCollide>().rank)
                {
                    seeWeapon = true;
                    _direction = -Vector2.right;
                    _distance = hitLeft.distance;
                    targetObject = hitLeft.collider.gameObject;
                }
            }

            RaycastHit2D hitRight = CorgiTools.CorgiRayCast(rayOrigin, Vector2.right, ViewDistance, 1 << LayerMask.NameToLayer("Prop"), true, Color.gray, true);
            if (hitRight && hitRight.collider.gameObject.GetComponent<MeleeWeapon>().CollisionMask == LayerMask.GetMask("Nothing") && hitRight.collider.gameObject.GetComponent<ItemCollide>().rank > 0)
            {
                if(GetComponent<PropsEnemy>().currentPropItem == null || hitRight.collider.gameObject.GetComponent<ItemCollide>().rank > GetComponent<PropsEnemy>().currentPropItem.GetComponent<ItemCollide>().rank)
                {
                    seeWeapon = true;
                    _direction = Vector2.right;
                    _distance = hitRight.distance;
                    targetObject = hitRight.collider.gameObject;
                }
                
            }
            // Walks toward the weapon; WalkAIRay picks it up once within StopDistance.
            if (seeWeapon)
            {
                WalkAIRay(targetObject);
            }
                
        }

        /// <summary>
        /// Furniture is considered only after a one-time roll, or after stalking set willOpen. A
        /// candidate must be able to keep an item and must not already be open. The chosen target
        /// and seeFurn persist until WalkAIRay opens it.
        /// </summary>
        void SearchFurns()
        {
            if (!sortFurn)
            {
                sortFurn = true;
                // The integer overload returns 0 to 12, so the values 0 and 1 give a 2-in-13
                // chance of opening furniture.
                randomFurnChoose = Random.Range(0, 13);
                
                
                if(randomFurnChoose <= 1)
                {
                    willOpen = true;
                }
            }
                
            if (willOpen)
            {
                Vector2 rayOrigin = new Vector2(transform.position.x + ShootOriginOffset.x, transform.position.y + ShootOriginOffset.y);
                RaycastHit2D hitLeft = CorgiTools.CorgiRayCast(rayOrigin, -Vector2.right, ViewDistance, 1 << LayerMask.NameToLayer("Furn"), true, Color.gray, true);
                if (hitLeft)
                {
                    if (hitLeft.collider.gameObject.GetComponent<ItemCollide>().canKeepItem && !hitLeft.collider.gameObject.GetComponent<ItemCollide>().isOpen)
                    {
                        seeFurn = true;
                        _direction = -Vector2.right;
                        _distance = hitLeft.distance;
                        targetObject = hitLeft.collider.gameObject;
                    }

                }
                RaycastHit2D hitRight = CorgiTools.CorgiRayCast(rayOrigin, Vector2.right, ViewDistance, 1 << LayerMask.NameToLayer("Furn"), true, Color.gray, true);
                if (hitRight)
                {
                    if (hitRight.collider.gameObject.GetComponent<ItemCollide>().canKeepItem && !hitRight.collider.gameObject.GetComponent<ItemCollide>().isOpen)
                    {
                        seeFurn = true;
                        _direction = Vector2.right;
                        _distance = hitRight.distance;
                        targetObject = hitRight.collider.gameObject;
                    }

                }
            }
            

            // The null check matters because SearchPlayer clears targetObject while
            // RoutineGetHideout can still set seeFurn.
            if (seeFurn && targetObject != null)
            {
                WalkAIRay(targetObject);
                
            }


        }

        /// <summary>
        /// Casts a one-unit Room ray to the left and records which of the room's three doors are
        /// active. Example: all three doors exist, lastDoor is 1 and the roll is 0; the count
        /// passes one at i = 1, so doors[1] is nulled. With a single door, the count never exceeds
        /// one and nothing is removed.
        /// </summary>
        void GetMap()
        {
            
            if (!getMap)
            {
                Vector2 rayOrigin = new Vector2(transform.position.x + ShootOriginOffset.x, transform.position.y + ShootOriginOffset.y);
                RaycastHit2D hitLeft = CorgiTools.CorgiRayCast(rayOrigin, -Vector2.right, 1f, 1 << LayerMask.NameToLayer("Room"), true, Color.gray, true);
                if (hitLeft)
                {
                    int doorAmount = 0;
                    room = hitLeft.collider.gameObject;

                    if (room.GetComponent<RandomRoom>().doorLeft.activeSelf)
                    {
                        doors[0] = hitLeft.collider.gameObject.GetComponent<RandomRoom>().doorLeft;
                    }
                    else
                    {
                        doors[0] = null;
                    }

                    if (room.GetComponent<RandomRoom>().doorRight.activeSelf)
                    {
                        doors[1] = hitLeft.collider.gameObject.GetComponent<RandomRoom>().doorRight;
                    }
                    else
                    {
                        doors[1] = null;
                    }

                    if (room.GetComponent<RandomRoom>().doorUp.activeSelf)
                    {
                        doors[2] = hitLeft.collider.gameObject.GetComponent<RandomRoom>().doorUp;
                    }
                    else
                    {
                        doors[2] = null;
                    }


                    // The values 0 or 1 out of 0 to 2 give a 2-in-3 chance to drop the last door,
                    // unless the enemy is following the player.
                    int rndNum = Random.Range(0, 3);
                    if (rndNum < 2 && !followPlayer)
                    {
                        for (int i = 0; i < doors.Length; i++)
                        {
                            if (doors[i] != null)
                            {
                                doorAmount++;
                            }
                            if(doorAmount > 1)
                            {
                                doors[lastDoor] = null;
                            }
                        }
                    }
                }
                
                // Set whether or not the ray hit, so a failed lookup leaves doors as they were and
                // is not retried.
                getMap = true;
            }
        }

        /// <summary>
        /// Marks the room checked as soon as a Platforms collider lies within one unit on either
        /// side. Otherwise it picks one target and walks to it. The first pick is the room centre;
        /// later picks, if startCheckRoom is cleared elsewhere, choose the centre or 1.5 units to
        /// its left or right at the enemy's own height. Example: room x 10 and side 2 give (11.5,
        /// own y).
        /// </summary>
        void CheckRooms()
        {
            Vector2 rayOrigin = new Vector2(transform.position.x + ShootOriginOffset.x, transform.position.y + ShootOriginOffset.y);
            RaycastHit2D hitLeft = CorgiTools.CorgiRayCast(rayOrigin, -Vector2.right, 1f, 1 << LayerMask.NameToLayer("Platforms"), true, Color.gray, true);
            if (hitLeft)
            {
                roomChecked = true;
            }
            RaycastHit2D hitRight = CorgiTools.CorgiRayCast(rayOrigin, Vector2.right, 1f, 1 << LayerMask.NameToLayer("Platforms"), true, Color.gray, true);
            if (hitRight)
            {
                roomChecked = true;
            }

            // The target is chosen once per check, not every frame, so the enemy does not jitter
            // between sides.
            if (!startCheckRoom)
            {
                if (firstCheck)
                {
                    randomSide = Random.Range(0, 3);
                }

                if (!firstCheck)
                {
                    randomSide = 0;
                    firstCheck = true;
                }
                
                
                if(randomSide == 0)
                {
                    vectorPositionCheck = room.transform.position;
                }
                if (randomSide == 1)
                {
                    vectorPositionCheck = new Vector2(room.transform.position.x - 1.5f, transform.position.y);
                }
                if (randomSide == 2)
                {
                    vectorPositionCheck = new Vector2(room.transform.position.x + 1.5f, transform.position.y);
                }
                startCheckRoom = true;
                passiveCheck++;
            }

            // A pending furniture walk takes precedence over the room check.
            if (!seeFurn)
            {
                WalkAIPosition(vectorPositionCheck, "CheckRooms");
            }
            
        }

        /// <summary>
        /// Rolls a door index and keeps it only if that slot is not null, so it re-rolls each frame
        /// until it hits an existing door; if all three are null it never walks. Enemies leave by
        /// door 2 with enterUp set.
        /// </summary>
        void WalkMap()
        {
            if (!choosedEntrance && !startCount && getMap)
            {
                startCount = true;
                randomEntrance = Random.Range(0, doors.Length);
                if (doors[randomEntrance] != null)
                {
                    choosedEntrance = true;
                    startCount = false;
                    if(randomEntrance == 2)
                    {
                        enterUp = true;
                    }
                }
                else
                {
                    startCount = false;
                }
            }
            // Seeing furniture or losing the door clears the choice, and the next frame rolls
            // again.
            if (choosedEntrance && !seeFurn && doors[randomEntrance] != null)
            {
                WalkAIPosition(doors[randomEntrance].transform.position, "WalkAI");
            }
            else
            {
                choosedEntrance = false;
                startCount = false;
                enterUp = false;
            }

        }

        /// <summary>
        /// Moves toward a point at full Speed without stopping at StopDistance. Arrival is acted on
        /// only for the "CheckRooms" caller, identified by the fromVoid string. When the point has
        /// the same x as the enemy, the enemy turns left.
        /// </summary>
        void WalkAIPosition(Vector2 positionToGo, string fromVoid)
        {
            
            _distance = Vector2.Distance(transform.position, positionToGo);
            if (transform.position.x - positionToGo.x < 0)
            {
                
                _direction = Vector2.right;

            }
            else
            {
                _direction = -Vector2.right;

            }

                // Force is the sign of the direction times Speed, so a point 0.1 units away is
                // pushed as hard as one 10 units away.
                _controller.SetHorizontalForce(_direction.x * Speed);

                if (_distance <= StopDistance && fromVoid == "CheckRooms")
                {
                    roomChecked = true;
                    choosedEntrance = false;
                }



            // Example: with CharacterFacingRight true, the modifier is -1, so moving right gives a
            // positive x scale and moving left a negative one.
            if (_direction == Vector2.right)
            {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x) * _facingModifier, transform.localScale.y, transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * _facingModifier, transform.localScale.y, transform.localScale.z);
            }

            if (_animator != null)
            {
                // The animator receives the controller's actual horizontal speed, not the
                // requested force, so blocked movement reads as idle.
                _animator.SetFloat("Speed", Mathf.Abs(_controller.Speed.x));
            }
        }

        /// <summary>
        /// Relies on _direction and _distance set by the caller. It pushes until the enemy is
        /// within StopDistance, then acts on whichever flag is set: it flags an attack for an armed
        /// enemy that sees the player, takes a weapon through PropsEnemy and stores its
        /// itemCapsule, or opens furniture.
        /// </summary>
        void WalkAIRay(GameObject objectFrom)
        {
            if (_distance > StopDistance)
            {
                _controller.SetHorizontalForce(_direction.x * Speed);
            }


            if (_distance <= StopDistance)
            {
                _controller.SetHorizontalForce(0f);

                if(seePlayer && GetComponent<PropsEnemy>().currentPropItem != null && !isStop)
                {
                    isAttacking = true;
                }
                
                // seeWeapon is cleared before the pickup so the enemy does not try to grab the
                // same object again next frame.
                if (seeWeapon)
                {
                    seeWeapon = false;
                    GetComponent<PropsEnemy>().GetObject(objectFrom);
                    GetComponent<PropsEnemy>().currentProp = objectFrom.GetComponent<ItemCollide>().itemCapsule;
                }
                if (seeFurn)
                {
                    objectFrom.GetComponent<ItemCollide>().FurnInteract();
                    seeFurn = false;
                    willOpen = false;
                }
            }

            if (_direction == Vector2.right)
            {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x) * _facingModifier, transform.localScale.y, transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * _facingModifier, transform.localScale.y, transform.localScale.z);
            }

            if (_animator != null)
            {
                _animator.SetFloat("Speed", Mathf.Abs(_controller.Speed.x));
            }
        }

        /// <summary>
        /// After half a second, monsters copy the character's current hideout; finding one sets
        /// seeFurn so the stalk walk opens it on arrival. If there is no hideout and the character
        /// is inactive, following stops. lastCharacter must already be set.
        /// </summary>
        IEnumerator RoutineGetHideout()
        {
            yield return new WaitForSeconds(0.5f);
            if (monster)
            {
                hideout = lastCharacter.GetComponent<CharacterBehavior>().currentHideout;
                if (hideout != null)
                {
                    seeFurn = true;
                }
            }
            if (hideout == null && !lastCharacter.activeSelf)
            {
                followPlayer = false;
            }

        }



        /// <summary>
        /// Example: from 0 to a maxStamina of 3 takes three ticks, or 15 seconds, because recSta
        /// lets only one tick wait at a time.
        /// </summary>
        IEnumerator RoutineRecStamina()
        {
            yield return new WaitForSeconds(5);
            staminaAmount++;
            sweat.SetActive(false);
            recSta = false;
        }

        /// <summary>
        /// Stamina is paid at the start, and the sweat appears at zero. Two equal waits of 0.25 /
        /// weaponWeight seconds put the hit sound at the midpoint. Example: weight 0.5 gives 0.5
        /// seconds per wait. Afterwards the animator speed, Speed, the attack lock and the weapon's
        /// own isAttacking flag are all reset.
        /// </summary>
        IEnumerator RoutineAttack()
        {

            staminaAmount--;
            if(staminaAmount == 0)
            {
                sweat.SetActive(true);
            }
            yield return new WaitForSeconds(.5f / weaponWeight / 2f);
            if (GetComponent<PropsEnemy>().currentPropItem != null)
            {
                SoundManager.Instance.PlaySound(GetComponent<PropsEnemy>().currentPropItem.GetComponent<ItemCollide>().attackSFX, transform.position);
            }
            yield return new WaitForSeconds(.5f / weaponWeight / 2f);
            _animator.SetBool("MeleeAttacking", false);
            _animator.speed = 1;
            Speed = maxSpeed;
            attacked = false;
            if (GetComponent<PropsEnemy>().currentPropItem != null)
            {
                GetComponent<PropsEnemy>().currentPropItem.GetComponent<MeleeWeapon>().isAttacking = false;
            }
        }

        /// <summary>
        /// Rerolls passiveState with even odds, resets passiveCheck, and for animals plays a clip.
        /// It then starts a new copy of itself, so the reroll repeats for as long as the coroutine
        /// runs.
        /// </summary>
        IEnumerator RoutineSetPassive()
        {
            passiveCheck = 0;
            int tempRandomN = Random.Range(0, 2);
            if(tempRandomN == 0)
            {
                passiveState = false;
            }
            if (tempRandomN == 1)
            {
                passiveState = true;
            }

            if (animal)
            {
                SoundManager.Instance.PlaySound(seeClip[Random.Range(0, seeClip.Length)], transform.position);
            }

            // The integer overload waits a whole number of seconds from 25 to 34.
            yield return new WaitForSeconds(Random.Range(25, 35));
            StartCoroutine(RoutineSetPassive());
        }

        /// <summary>
        /// Freezes the enemy for 0.4 seconds in total, holding the "Saw" animator flag for the
        /// first 0.1 seconds; while isStop is set, Update halts movement and no attack can begin.
        /// </summary>
        IEnumerator RoutineSawPlayer()
        {
            isStop = true;
            _animator.SetBool("Saw", true);
            yield return new WaitForSeconds(.1f);
            _animator.SetBool("Saw", false);
            yield return new WaitForSeconds(.3f);
            isStop = false;
        }

        
    }


}
