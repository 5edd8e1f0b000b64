/*
 * Holds the Levels of one world definition, built in the constructor from its level definitions,
 * in order. It can be enumerated and indexed. Its bool conversion allows checks such as `if
 * (world)`.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class World : IEnumerable {
  
  //
  // IEnumerable implementation
  //
  
  IEnumerator IEnumerable.GetEnumerator() {
    if (mLevels != null) {
      return mLevels.GetEnumerator();
    }
    return null;
  }

  //
  // Properties
  //

  public string name { get; private set;}
  
  // 
  // Fields
  //

  private List<Level> mLevels = new List<Level>();
  
  // 
  // Constructors
  //

  public World(LevelData.WorldDefinition definition) {  
    name = definition.name;
    foreach (LevelData.LevelDefinition levelDefinition in definition.levels) {
      mLevels.Add(new Level(levelDefinition));
    }
  }

   //
   // Indexers
   //
   
   public Level this[int i] 
   {
      get { return mLevels[i]; }
   }
   
   public int Count()           
   {
      return mLevels.Count;
   }
  
  //
  // Operators
  //

  public static implicit operator bool(World o) {
    // World defines no == operator, so this is a reference check: true for any instance, false for
    // null.
    return !(o == null);
  }

}
