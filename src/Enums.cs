/*
 * Shared enums naming action kinds, owners, object, obstacle and collectible kinds, interactable
 * states, taunt events, trait categories and sub types. Each enum without explicit values numbers
 * its members from 0 in declared order.
 */
using UnityEngine;

public enum ActionType { spell, creature, building }
public enum Owner { player, enemy, neutral }
public enum PixelObstacleType { blocker, speed, damage }
public enum PixelObjectType { minion, obstacle, building, collectible }
public enum PixelCollectibleType { gold, mana, random }

public enum InteractableState { move, idle, attack, stun }

public enum SmackTalkType { playerWin, playerLoose, playerMinionDied, enemyMinionDied }

public enum TraitType { damage, defense, death, movement, other }
//Sub types
public enum SubType { human, demon, undead, holy, magical, flying, building, none }
