/*
 * Runs the PvP turn flow of the puzzle board. Matched gems in the five lowest rows are cleared and
 * turned into combo labels, and their light flies to the living pets or enemies of the active
 * side; the board is then refilled and that side attacks in batches. mPvPState is the shared state
 * machine, and each coroutine expects the state the previous one left: BtnDisPei becomes BtnDown
 * after PvPDispei, DoPvPDownElement hands BtnDown to DoPvPBtnAtk, and that ends in BtnAllKill.
 * mIndexMap, mElement and mComboResult are indexed [column, row] over twice MaxRow rows. Rows
 * MaxRow to 2*MaxRow-1 are the play area that is cleared and refilled, and the rows above receive
 * cleared sprites to drop back in. A table of MAXBUFFERNUM skill buffs, keyed by skill ID and
 * BufferID, adjusts attack, defence and per-round damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Puzzle : MonoBehaviour {
  public IEnumerator PvPDispei() {
    // mReserveLen is rebuilt on each call, and PvPDownElement later reads it to choose which
    // columns need refilling.
    System.Array.Clear( this.mReserveLen, 0, this.mReserveLen.Length );
    // Per-element count of living owners on the active side, indexed by the element enum; a zero
    // entry means no member can use that element.
    int[] aUseEle = new int[ 7 ];
    // Index 6 is always marked as owned, so gems of that element always take the combo pass even
    // when no member has it.
    aUseEle[ 6 ]++;
    int i;
    // BtnDisPei counts living pets and UpDisPei counts living enemies; any other state leaves only
    // index 6 marked.
    switch ( this.mPvPState ) {
    case Puzzle.ePvPState.BtnDisPei:
      for ( i = 0 ; i < PuzzleConst.MaxPet ; i++ ) {
        if ( ( (PuzzlePvPPet)this.mPetBtn[ i ] ).mHp > 0 ) {
          aUseEle[ (int)this.mPetBtn[ i ].mElement ]++;
        }
      }
      break;
    case Puzzle.ePvPState.UpDisPei:
      for ( i = 0 ; i < PuzzleConst.MaxEmeny ; i++ ) {
        if ( this.mEnemy[ i ].mHp > 0 ) {
          aUseEle[ (int)this.mEnemy[ i ].mElement ]++;
        }
      }
      break;
    }
    int z = 0;
    // Scans the five bottom rows from the last row upward; if MaxRow is 6, that is rows 11 down to
    // 7.
    for ( int y = PuzzleConst.MaxRow * 2 - 1 ; y > PuzzleConst.MaxRow * 2 - 1 - 5 ; y-- ) {
      for ( i = 0 ; i < PuzzleConst.MaxCol ; i++ ) {
        // A cell qualifies when it holds a sprite (255 marks an empty index), has an element other
        // than None and belongs to a combo. This first pass takes only elements nobody on the
        // active side owns, and they vanish with no label or effect.
        if ( this.mIndexMap[ i, y ] != 255
          && (int)this.mElement[ i, y ] != 0
          && this.mComboResult[ i, y ] != 0
          && aUseEle[ (int)this.mElement[ i, y ] ] == 0
        ) {
          PuzzleElement aElementBtn = this.mEleSprite[ (int)this.mIndexMap[ i, y ] ];
          base.StartCoroutine( aElementBtn.GoScaleDisapper() );

          // Each cleared gem is parked above the play area: the nth gem cleared in a column goes
          // to row MaxRow - n, so two clears in one column stack at MaxRow-1 and MaxRow-2, ready
          // for PvPDownElement.
          this.mReserveLen[ i ]++;
          int aRow = PuzzleConst.MaxRow - this.mReserveLen[ i ];
          // Setting the cell to None keeps the second pass from taking the same gem again.
          this.mElement[ i, y ] = PuzzleConst.eElement.None;
          aElementBtn.MoveRange( i, aRow );
          z++;
        }
      }
    }
    // The pause runs only if something vanished.
    if ( z != 0 ) {
      yield return new WaitForSeconds( PuzzleConst.ElementDisappearTime + 0.2f );
    }
    z = 0;
    for ( int y = PuzzleConst.MaxRow * 2 - 1 ; y > PuzzleConst.MaxRow * 2 - 1 - 5 ; y-- ) {
      for ( i = 0 ; i < PuzzleConst.MaxCol ; i++ ) {
        // Second pass covers owned elements: each gets the next free combo label, in order of
        // discovery, carrying its combo count from mComboResult, plus a particle burst.
        if ( this.mIndexMap[ i, y ] != 255
          && (int)this.mElement[ i, y ] != 0
          && this.mComboResult[ i, y ] != 0
          && aUseEle[ (int)this.mElement[ i, y ] ] != 0
        ) {
          PuzzleElement aElementBtn = this.mEleSprite[ (int)this.mIndexMap[ i, y ] ];
          this.mComboText[ z ].transform.localPosition = aElementBtn.transform.localPosition + new Vector3( 0.0f, 0.0f, -5.1f );
          this.mComboText[ z ].mComboCnt = this.mComboResult[ i, y ];
          base.StartCoroutine( this.mComboText[ z ].GoAppear( aElementBtn.mElement ) );

          // mClearP is indexed from the first element after None, hence the minus one.
          this.mClearP[(byte)aElementBtn.mElement - 1].transform.position = aElementBtn.transform.position + new Vector3( 0.0f, 0.0f, -1.0f );
          this.mClearP[(byte)aElementBtn.mElement - 1].Emit();

          base.StartCoroutine( aElementBtn.GoDisappear() );

          this.mReserveLen[ i ]++;
          int aRow = PuzzleConst.MaxRow - this.mReserveLen[ i ];
          this.mElement[ i, y ] = PuzzleConst.eElement.None;
          aElementBtn.MoveRange( i, aRow );
          z++;
        }
      }
    }
    if ( z != 0 ) {
      yield return new WaitForSeconds( PuzzleConst.ElementDisappearTime + 0.2f );
    }
    z = 0;
    // Each active non-Heart label starts its attack flight in turn, with a pause after each so the
    // lights are staggered; the flight coroutines themselves are not awaited.
    foreach ( PuzzleCombo aC in this.mComboText ) {
      if ( aC.gameObject.activeSelf && aC.mElement != PuzzleConst.eElement.Heart ) {
        switch ( this.mPvPState ) {
        case Puzzle.ePvPState.BtnDisPei:
          base.StartCoroutine( this.PvPBtnJumpAtk( aC ) );
          break;
        case Puzzle.ePvPState.UpDisPei:
          base.StartCoroutine( this.PvPUpJumpAtk( aC ) );
          break;
        }
        base.StartCoroutine( aC.GoDisappear() );
        yield return new WaitForSeconds( PuzzleConst.ElementDisappearTime + 0.1f );
        z++;
      }
    }

    // Heart labels are counted first so that the heal runs once, on the last Heart label, with the
    // total count; earlier Heart labels only fade. With three Heart labels, the third triggers one
    // heal with iEleCnt 3.
    int aHealCnt = 0;
    foreach ( PuzzleCombo aC in this.mComboText ) {
      if ( aC.gameObject.activeSelf && aC.mElement == PuzzleConst.eElement.Heart ) {
        aHealCnt++;
      }
    }
    int aHeartCnt = 0;
    foreach ( PuzzleCombo aC in this.mComboText ) {
      if ( aC.gameObject.activeSelf && aC.mElement == PuzzleConst.eElement.Heart ) {
        base.StartCoroutine( aC.GoDisappear() );
        aHeartCnt++;

        if ( aHealCnt == aHeartCnt ) {
          switch ( this.mPvPState ) {
          case Puzzle.ePvPState.BtnDisPei:
            // The heal is awaited, unlike the attacks, so the state change below comes after it.
            yield return base.StartCoroutine( this.PvPBtnJumpHeal( aC, aHealCnt ) );
            break;
          case Puzzle.ePvPState.UpDisPei:
            yield return base.StartCoroutine( this.PvPUpJumpHeal( aC, aHealCnt ) );
            break;
          }
        }
      }
    }

    // DoPvPDownElement reads BtnDown or UpDown to decide which side attacks next.
    switch ( this.mPvPState ) {
    case Puzzle.ePvPState.BtnDisPei:
      this.mPvPState = Puzzle.ePvPState.BtnDown;
      break;
    case Puzzle.ePvPState.UpDisPei:
      this.mPvPState = Puzzle.ePvPState.UpDown;
      break;
    }
  }

  /// <summary>
  /// For each living pet whose element matches the label, a light flies from the label to the pet
  /// over AtkLightTime, and then each such pet still alive gains one element point. Pet lights come
  /// from row i, column 0 of mAtkLight, while enemy lights come from row 0, column i.
  /// </summary>
  public IEnumerator PvPBtnJumpAtk( PuzzleCombo iCombo ) {
    PuzzleConst.eElement aEle = iCombo.mElement;
    for ( int i = 0 ; i < PuzzleConst.MaxPet ; i++ ) {
      if ( this.mPetBtn[ i ].mHp > 0 && this.mPetBtn[ i ].mElement == aEle ) {
        this.mAtkLight[ i ][ 0 ].mElement = PuzzleConst.eElement.None;
        base.StartCoroutine( this.mAtkLight[ i ][ 0 ].DoJumpMove(
          iCombo.transform.position, this.mPetBtn[ i ].mPosition(), PuzzleConst.AtkLightTime
        ) );
      }
    }
    yield return new WaitForSeconds( PuzzleConst.AtkLightTime );

    for ( int i = 0 ; i < PuzzleConst.MaxPet ; i++ ) {
      if ( ( (PuzzlePvPPet)this.mPetBtn[ i ] ).mHp > 0 && this.mPetBtn[ i ].mElement == aEle ) {
        this.mPetBtn[ i ].AddEleNum( 1, false );
      }
    }
  }

  /// <summary>
  /// Enemy-side counterpart of PvPBtnJumpAtk, crediting matching living enemies through
  /// AddPvPEleNum.
  /// </summary>
  public IEnumerator PvPUpJumpAtk( PuzzleCombo iCombo ) {
    PuzzleConst.eElement aEle = iCombo.mElement;
    for ( int i = 0 ; i < PuzzleConst.MaxEmeny ; i++ ) {
      if ( this.mEnemy[ i ].mHp > 0 && this.mEnemy[ i ].mElement == aEle ) {
        this.mAtkLight[ 0 ][ i ].mElement = PuzzleConst.eElement.None;
        base.StartCoroutine( this.mAtkLight[ 0 ][ i ].DoJumpMove(
          iCombo.transform.position, this.mEnemy[ i ].mPosition(), PuzzleConst.AtkLightTime
        ) );
      }
    }
    yield return new WaitForSeconds( PuzzleConst.AtkLightTime );

    for ( int i = 0 ; i < PuzzleConst.MaxEmeny ; i++ ) {
      if ( this.mEnemy[ i ].mHp > 0 && this.mEnemy[ i ].mElement == aEle ) {
        ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).AddPvPEleNum( 1 );
      }
    }
  }

  /// <summary>
  /// GetPvPHealEleData computes the heal and writes it into mHp before any animation, so the lights
  /// and PlayHeal only show amounts already stored in AtkAfter. If nobody gained HP, no light is
  /// shown and the coroutine ends at once.
  /// </summary>
  public IEnumerator PvPBtnJumpHeal( PuzzleCombo iCombo, int iEleCnt ) {
    TAtkData aData = this.GetPvPHealEleData( this.mPetBtn, iEleCnt );
    bool aFound = false;
    for ( int i = 0 ; i < this.mPetBtn.Length ; i++ ) {
      if ( aData.AtkAfter[ i ] > 0 ) {
        aFound = true;
        break;
      }
    }
    if ( ! aFound ) {
      yield break;
    }

    for ( int i = 0 ; i < this.mPetBtn.Length ; i++ ) {
      if ( aData.AtkAfter[ i ] > 0 ) {
        this.mAtkLight[ i ][ 0 ].mElement = PuzzleConst.eElement.None;
        base.StartCoroutine( this.mAtkLight[ i ][ 0 ].DoJumpMove(
          iCombo.transform.position, this.mPetBtn[ i ].mPosition(), PuzzleConst.AtkLightTime
        ) );
      }
    }
    yield return new WaitForSeconds( PuzzleConst.AtkLightTime );

    for ( int i = 0 ; i < this.mPetBtn.Length ; i++ ) {
      if ( aData.AtkAfter[ i ] > 0 ) {
        base.StartCoroutine( ( (PuzzlePvPPet)this.mPetBtn[ i ] ).PlayHeal( aData.AtkAfter[ i ] ) );
      }
    }
    // Waits for the HP bar animation time so the awaiting PvPDispei covers the whole heal.
    yield return new WaitForSeconds( PuzzleConst.BloodMoveTime );
  }

  /// <summary>
  /// Same as PvPBtnJumpHeal for the enemy side, with lights taken from row 0 of mAtkLight.
  /// </summary>
  public IEnumerator PvPUpJumpHeal( PuzzleCombo iCombo, int iEleCnt ) {
    TAtkData aData = this.GetPvPHealEleData( this.mEnemy, iEleCnt );
    bool aFound = false;
    for ( int i = 0 ; i < this.mEnemy.Length ; i++ ) {
      if ( aData.AtkAfter[ i ] > 0 ) {
        aFound = true;
        break;
      }
    }
    if ( ! aFound ) {
      yield break;
    }

    for ( int i = 0 ; i < this.mEnemy.Length ; i++ ) {
      if ( aData.AtkAfter[ i ] > 0 ) {
        this.mAtkLight[ 0 ][ i ].mElement = PuzzleConst.eElement.None;
        base.StartCoroutine( this.mAtkLight[ 0 ][ i ].DoJumpMove(
          iCombo.transform.position, this.mEnemy[ i ].mPosition(), PuzzleConst.AtkLightTime
        ) );
      }
    }
    yield return new WaitForSeconds( PuzzleConst.AtkLightTime );

    for ( int i = 0 ; i < this.mEnemy.Length ; i++ ) {
      if ( aData.AtkAfter[ i ] > 0 ) {
        base.StartCoroutine( ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).PlayHeal( aData.AtkAfter[ i ] ) );
      }
    }
    yield return new WaitForSeconds( PuzzleConst.BloodMoveTime );
  }

  /// <summary>
  /// Walks up column aCol from aStartRow and returns the first row with no sprite, never going
  /// above row MaxRow; returns -1 if those play rows are all occupied.
  /// </summary>
  public int SearchPvPEmptyIdx( int aCol, int aStartRow ) {
    for ( int aRow = aStartRow ; aRow >= PuzzleConst.MaxRow ; aRow-- ) {
      if ( this.mIndexMap[ aCol, aRow ] == 255 ) {
        return aRow;
      }
    }
    return -1;
  }

  /// <summary>
  /// Walks upward from aStartRow through the whole column, parked rows included, and returns the
  /// first row holding a sprite, or -1.
  /// </summary>
  public int SearchPvPNonEmptyIdx( int aCol, int aStartRow ) {
    for ( int aRow = aStartRow ; aRow >= 0 ; aRow-- ) {
      if ( this.mIndexMap[ aCol, aRow ] != 255 ) {
        return aRow;
      }
    }
    return -1;
  }

  /// <summary>
  /// For each column that lost gems, up to five times, it finds the lowest empty play row and moves
  /// the nearest sprite above it into that row. The cap of five matches the five rows PvPDispei
  /// clears.
  /// </summary>
  public void PvPDownElement() {
    for ( int aCol = 0 ; aCol < PuzzleConst.MaxCol ; aCol++ ) {
      if ( this.mReserveLen[ aCol ] != 0 ) {
        int r = 0;
        int aFindRow = PuzzleConst.MaxRow * 2 - 1;
        for ( int i = 1 ; i <= 5 ; i++ ) {
          // Each search restarts at the row just filled, so holes are taken from the bottom up.
          aFindRow = this.SearchPvPEmptyIdx( aCol, aFindRow );
          if ( aFindRow == -1 ) { break; }
          r = this.SearchPvPNonEmptyIdx( aCol, aFindRow );
          if ( r == -1 ) { break; }

          this.mEleSprite[ (int)this.mIndexMap[ aCol, r ] ].MoveRange( aCol, aFindRow );
        }
      }
    }
  }

  /// <summary>
  /// Returns the lowest play row whose columns 0 to 2 are all None, or -1; FindPvPUpEmptyRow does
  /// the same for columns 3 to 5 through the c + 3 offset.
  /// </summary>
  public int FindPvPBtnEmptyRow() {
    for ( int r = PuzzleConst.MaxRow  * 2 - 1 ; r >= PuzzleConst.MaxRow ; r-- ) {
      bool aFlag = true;
      for ( int c = 0 ; c <= 2 ; c++ ) {
        if ( this.mElement[ c, r ] != PuzzleConst.eElement.None ) {
          aFlag = false;
          break;
        }
      }
      if ( aFlag ) {
        return r;
      }
    }
    return -1;
  }

  public int FindPvPUpEmptyRow() {
    for ( int r = PuzzleConst.MaxRow  * 2 - 1 ; r >= PuzzleConst.MaxRow ; r-- ) {
      bool aFlag = true;
      for ( int c = 0 ; c <= 2 ; c++ ) {
        if ( this.mElement[ c + 3, r ] != PuzzleConst.eElement.None ) {
          aFlag = false;
          break;
        }
      }
      if ( aFlag ) {
        return r;
      }
    }
    return -1;
  }

  public IEnumerator DoPvPDownElement() {
    // The incoming state is saved before switching to Downing, so the branch below still knows
    // which side goes next.
    Puzzle.ePvPState aState = this.mPvPState;
    this.mPvPState = Puzzle.ePvPState.Downing;

    // Yielding a non-YieldInstruction value waits one frame.
    yield return true;
    // Every sprite is re-enabled and refreshed, and then all slide into place together over
    // ElementDownTime.
    for ( int i = 0 ; i < this.mEleSprite.Length ; i++ ) {
      this.mEleSprite[ i ].gameObject.active = true;
      this.mEleSprite[ i ].UpdateElement();
      this.StartCoroutine( this.mEleSprite[ i ].MoveCorrectPos( PuzzleConst.ElementDownTime ) );
    }
    yield return new WaitForSeconds( PuzzleConst.ElementDownTime );

    // Only BtnDown or UpDown lead on to an attack; any other saved state leaves mPvPState at
    // Downing.
    switch ( aState ) {
    case Puzzle.ePvPState.BtnDown:
      this.StartCoroutine( this.DoPvPBtnAtk() );
      break;
    case Puzzle.ePvPState.UpDown:
      this.StartCoroutine( this.DoPvPUpAtk() );
      break;
    }
  }

  /// <summary>
  /// Pet attack phase over MaxPet + 1 slots. Pets with a new hit choose targets and are grouped by
  /// SetBtnAtkBatch, and each batch attacks together with one second between batches. Pets left at
  /// batch 0 do not attack, since batches start at 1. The method then polls each frame until no pet
  /// is playing and no enemy HP bar is moving, and only then sets BtnAllKill.
  /// </summary>
  public IEnumerator DoPvPBtnAtk() {
    this.mPvPState = Puzzle.ePvPState.BtnAtk;

    for ( int i = 0 ; i < PuzzleConst.MaxPet + 1 ; i++ ) {
      if ( this.mPetBtn[ i ].mNewHit != 0 ) {
        ( (PuzzlePvPPet)this.mPetBtn[ i ] ).DetermineAtkWho();
      }
    }

    int aMaxBatch = this.SetBtnAtkBatch();
    for ( int aBatch = 1 ; aBatch <= aMaxBatch ; aBatch++ ) {
      for ( int i = 0 ; i < PuzzleConst.MaxPet + 1 ; i++ ) {
        if ( this.mPetBtn[ i ].mAtkData.AtkBatch == aBatch ) {
          this.mPetBtn[ i ].AtkEmeny( 0, false, false );
          this.StartCoroutine( this.mPetBtn[ i ].PlayAtkEmeny( false ) );
        }
      }
      yield return new WaitForSeconds( 1.0f );
    }

    for ( int i = 0 ; i < PuzzleConst.MaxPet + 1 ; i++ ) {
      while ( this.mPetBtn[ i ].mIsPlaying ) {
        yield return false;
      }
    }
    foreach ( PuzzleEnemy aE in this.mEnemy ) {
      while ( aE.mIsMoveBlood ) {
        yield return false;
      }
    }

    this.mPvPState = Puzzle.ePvPState.BtnAllKill;
  }

  /// <summary>
  /// Numbers the pets that have a new hit and no batch yet, giving pets with the same AtkIdx the
  /// same batch in order of first appearance. For example, pets 0, 1 and 2 with AtkIdx 2, 0 and 2
  /// get batches 1, 2 and 1, and the method returns 2. With no new hits it returns 0.
  /// </summary>
  public int SetBtnAtkBatch() {
    int aMaxBatch = 1;
    for ( int i = 0 ; i < PuzzleConst.MaxPet + 1 ; i++ ) {
      if ( this.mPetBtn[ i ].mNewHit != 0 && this.mPetBtn[ i ].mAtkData.AtkBatch == 0 ) {
        this.mPetBtn[ i ].mAtkData.AtkBatch = (byte)aMaxBatch;
        int aIdx = this.mPetBtn[ i ].mAtkData.AtkIdx;
        for ( int j = i + 1 ; j < PuzzleConst.MaxPet + 1 ; j++ ) {
          if ( this.mPetBtn[ j ].mNewHit != 0
            && this.mPetBtn[ j ].mAtkData.AtkBatch == 0
            && this.mPetBtn[ j ].mAtkData.AtkIdx == aIdx
          ) {
            this.mPetBtn[ j ].mAtkData.AtkBatch = (byte)aMaxBatch;
          }
        }
        aMaxBatch++;
      }
    }
    // aMaxBatch is one past the last number handed out, hence the minus one.
    return aMaxBatch - 1;
  }

  /// <summary>
  /// Enemy counterpart over the first mEnemyNum enemies; it waits only for the enemies' own
  /// animations before setting UpAllKill.
  /// </summary>
  public IEnumerator DoPvPUpAtk() {
    this.mPvPState = Puzzle.ePvPState.UpAtk;

    for ( int i = 0 ; i < this.mEnemyNum ; i++ ) {
      if ( ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).mNewHit != 0 ) {
        ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).DetermineAtkWho();
      }
    }

    int aMaxBatch = this.SetUpAtkBatch();
    for ( int aBatch = 1 ; aBatch <= aMaxBatch ; aBatch++ ) {
      for ( int i = 0 ; i < this.mEnemyNum ; i++ ) {
        if ( ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).mAtkData.AtkBatch == aBatch ) {
          ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).AtkPet();
          this.StartCoroutine( ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).PlayAtkEmeny( false ) );
        }
      }
      yield return new WaitForSeconds( 1.0f );
    }

    for ( int i = 0 ; i < this.mEnemyNum ; i++ ) {
      while ( ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).mIsPlaying ) {
        yield return false;
      }
    }

    this.mPvPState = Puzzle.ePvPState.UpAllKill;
  }

  /// <summary>
  /// Enemy version of SetBtnAtkBatch, with the same grouping and numbering.
  /// </summary>
  public int SetUpAtkBatch() {
    int aMaxBatch = 1;
    for ( int i = 0 ; i < this.mEnemyNum ; i++ ) {
      if ( ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).mNewHit != 0 && ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).mAtkData.AtkBatch == 0 ) {
        ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).mAtkData.AtkBatch = (byte)aMaxBatch;
        int aIdx = ( (PuzzlePvPEnemy)this.mEnemy[ i ] ).mAtkData.AtkIdx;
        for ( int j = i + 1 ; j < this.mEnemyNum ; j++ ) {
          if ( ( (PuzzlePvPEnemy)this.mEnemy[ j ] ).mNewHit != 0
            && ( (PuzzlePvPEnemy)this.mEnemy[ j ] ).mAtkData.AtkBatch == 0
            && ( (PuzzlePvPEnemy)this.mEnemy[ j ] ).mAtkData.AtkIdx == aIdx
          ) {
            ( (PuzzlePvPEnemy)this.mEnemy[ j ] ).mAtkData.AtkBatch = (byte)aMaxBatch;
          }
        }
        aMaxBatch++;
      }
    }
    return aMaxBatch - 1;
  }

  /// <summary>
  /// Runs each pet slot's PvP skill one after another, awaiting each. If all enemies are then dead
  /// it pauses 1.5 seconds and starts the next stage; otherwise it returns to BtnDetermine.
  /// </summary>
  private IEnumerator BtnSkill() {
    this.mPvPState = Puzzle.ePvPState.UsingSkill;

    for ( int i = 0 ; i < PuzzleConst.MaxPet + 1 ; i++ ) {
      yield return this.StartCoroutine( this.mPetBtn[ i ].UsePvPSkill() );
    }

    if ( this.IsEnemyAllKill() ) {
      yield return new WaitForSeconds( 1.5f );
      this.StartCoroutine( this.GoNextPvPStage() );
    }
    else {
      this.mPvPState = Puzzle.ePvPState.BtnDetermine;
    }
  }

  /// <summary>
  /// Runs enemy skills in turn over the whole mEnemy array; if every pet is then dead the state
  /// becomes none, otherwise UpDetermine.
  /// </summary>
  private IEnumerator UpSkill() {
    this.mPvPState = Puzzle.ePvPState.UsingSkill;

    foreach ( PuzzleEnemy aE in this.mEnemy ) {
      yield return this.StartCoroutine( aE.UsePvPSkill() );
    }
    if ( this.IsPetAllKill() ) {
      this.mPvPState = Puzzle.ePvPState.none;
    }
    else {
      this.mPvPState = Puzzle.ePvPState.UpDetermine;
    }
  }

  /// <summary>
  /// Splits one heal across a team. The pool is the summed mHeal of living members, passed through
  /// PuzzleConst.GetPvPAtk with the Heart label count. Each round, FindHealWho picks a target,
  /// which gets at most its missing HP, and the rest carries over, with at most one pick per
  /// member. For example, a pool of 100 with targets missing 30 and 90 gives them 30 and 70.
  /// </summary>
  private TAtkData GetPvPHealEleData( PuzzleHum[] iHum, int iEleCnt ) {
    int aTotal = 0;
    TAtkData aData = new TAtkData( false );
    foreach ( PuzzleHum aH in iHum ) {
      if ( aH.mHp > 0 ) {
        aTotal += aH.mHeal;
      }
    }

    int aAtk = PuzzleConst.GetPvPAtk( aTotal, iEleCnt );
    int aFind = -1;
    for ( int i = 0 ; i < iHum.Length ; i++ ) {
      aFind = FindHealWho( iHum );
      if ( aFind == -1 ) { break; }

      int aDmg = Mathf.Min( aAtk, iHum[ aFind ].mMaxHp - iHum[ aFind ].mHp );
      iHum[ aFind ].mHp += aDmg;
      aData.AtkAfter[ aFind ] = aDmg;

      aAtk -= aDmg;
      if ( aAtk <= 0 ) { break; }
    }
    return aData;
  }

  private void BtnStageInit() {
    // The foreach casts each pet slot to PuzzlePvPPet.
    foreach ( PuzzlePvPPet aP in this.mPetBtn ) {
      aP.StageInit();
    }
  }

  /// <summary>
  /// Stage transition: it frees unused assets, loads one of two room prefabs 1.64 units above
  /// RoomOrigPos, slides it and the current room down together over one second, and then makes it
  /// the current room.
  /// </summary>
  private IEnumerator GoNextPvPStage() {
    this.mPvPState = Puzzle.ePvPState.GoNextStage;
    yield return Resources.UnloadUnusedAssets();
#region ROOM
    if ( this.mNewRoom != null ) {
      DestroyImmediate( this.mNewRoom );
      this.mNewRoom = null;
    }
    string aPrefabName = string.Empty;
    this.mRoomOpenAnim = string.Empty;
    // Random.Range with ints excludes the upper bound, so the result is 0 or 1, one case per
    // prefab.
    switch ( UnityEngine.Random.Range( 0, 2 ) ) {
    case 0:
      aPrefabName = "ROOM 01";
      break;
    case 1:
      aPrefabName = "ROOM 02";
      break;
    }
    GameObject go = Resources.Load( "Room/" + aPrefabName ) as GameObject;
    this.mNewRoom = Instantiate( go ) as GameObject;
    this.mNewRoom.transform.position = PuzzleConst.RoomOrigPos + new Vector3( 0.0f, 1.64f, 0.0f );

    // A temporary parent under mUI carries both rooms so one position change moves them together.
    // Reparenting keeps their world positions, so after the 1.64 drop the new room sits at
    // RoomOrigPos.
    GameObject MoveObj = new GameObject();
    MoveObj.transform.parent = this.mUI.transform;
    MoveObj.transform.position = Vector3.zero;
    this.mNewRoom.transform.parent = MoveObj.transform;
    this.mRoom.transform.parent = MoveObj.transform;
    // Takes one position per frame from FunMono.Line, ending 1.64 units below the start.
    foreach ( Vector3 aPos in FunMono.Line( Vector3.zero, new Vector3( 0.0f, -1.64f, 0.0f ), 1.0f ) ) {
      MoveObj.transform.position = aPos;
      yield return true;
    }

    // After the swap the old room is kept in mNewRoom; it is destroyed at the start of the next
    // transition, or right away at quality level 0.
    GameObject aTmpRoom = this.mRoom;
    this.mRoom = this.mNewRoom;
    this.mRoom.transform.parent = null;
    this.mNewRoom = aTmpRoom;
    this.mNewRoom.transform.parent = null;
    if ( QualitySettings.GetQualityLevel() == 0 && this.mNewRoom != null ) {
      DestroyImmediate( this.mNewRoom );
      this.mNewRoom = null;
    }
    GameObject.Destroy( MoveObj );
#endregion
    this.mPvPState = Puzzle.ePvPState.StageInit;
  }

  /// <summary>
  /// Returns the next living pet slot after mPvPFormationIdx, wrapping round, or -1 if none. The
  /// last mPetBtn slot is never chosen: with six slots, starting from 4 it tries 0, 1, 2, 3 and
  /// finally 4 itself.
  /// </summary>
  private int FindNextFormationIdx() {
    int aFindIdx = this.mPvPFormationIdx;
    int i = 0;
    for ( i = 0 ; i < this.mPetBtn.Length - 1 ; i++ ) {
      ++ aFindIdx;
      if ( aFindIdx >= this.mPetBtn.Length - 1 ) {
        aFindIdx = 0;
      }
      if ( this.mPetBtn[ aFindIdx ].mHp > 0 ) {
        return aFindIdx;
      }
    }
    return -1;
  }

  /// <summary>
  /// Button callback that acts only on release (aPress false).
  /// </summary>
  private void StartPvP( GameObject go, bool aPress ) {
    if ( aPress ) {
      return;
    }

    this.mStartPvPBtn.SetActive( false );
    this.StartCoroutine( this.PvPPoolInit() );
  }

  /// <summary>
  /// Shows the start button with an endless pulse between normal size and 110 percent, 0.7 seconds
  /// each way.
  /// </summary>
  private void ShowStartPvPBtn() {
    this.mStartPvPBtn.SetActive( true );
    TweenScale aTS = this.mStartPvPBtn.GetComponent<TweenScale>();
    aTS.style = UITweener.Style.PingPong;
    aTS.duration = 0.7f;
    aTS.from = Vector3.one;
    aTS.to = new Vector3( 1.1f, 1.1f, 1.0f );
    aTS.enabled = true;
    aTS.Play( false );
  }
  /// <summary>
  /// Stores a buff in the first slot whose ID is 0, unless a slot already holds the same BufferID,
  /// in which case it returns false and changes nothing. UpdateBufferStatus runs after every
  /// accepted add.
  /// </summary>
  public bool AddBuffer( int iIndex, ushort iID, ushort iBufferID, ushort iCD, Byte iProperty, Byte iTarProp, ushort iValue1,
    ushort iValue2, Byte iClear, int iAtk, int iHeal )
  {
    if ( this.CheckHaveBuffer( iBufferID ) ) { return false; }

    for ( int i = 0; i < MAXBUFFERNUM ; i++ ) {
      if ( mBuffer[i].ID == 0 ) {
        mBuffer[i].Index = iIndex;
        mBuffer[i].ID = iID;
        mBuffer[i].BufferID = iBufferID;
        mBuffer[i].CD = iCD;
        mBuffer[i].Property = iProperty;
        mBuffer[i].TarProp = iTarProp;
        mBuffer[i].Value1 = iValue1;
        mBuffer[i].Value2 = iValue2;
        mBuffer[i].Atk = iAtk;
        mBuffer[i].Heal = iHeal;
        mBuffer[i].Clear = iClear;
        break;
      }   
    }

    UpdateBufferStatus();
    return true;
  }

  /// <summary>
  /// Matches on BufferID rather than skill ID, so AddBuffer refuses a second buff with the same
  /// BufferID even if it comes from another skill.
  /// </summary>
  public bool CheckHaveBuffer( ushort iID )
  {
    for ( int i = 0; i < MAXBUFFERNUM; i++ )
    {
      if ( mBuffer[i].BufferID == iID )
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Clears every slot whose skill ID is iID, so all buffs from that skill go at once.
  /// </summary>
  public void RemoveBuffer( ushort iID )
  {
    for ( int i = 0; i < MAXBUFFERNUM; i++ )
    {
      if ( mBuffer[i].ID == iID )
      {
        Debug.Log( mBuffer[i].ID + "狀態消除" );
        mBuffer[i].ID = 0;
        mBuffer[i].BufferID = 0;
        mBuffer[i].Index = 0;
        mBuffer[i].ID = 0;
        mBuffer[i].BufferID = 0;
        mBuffer[i].CD = 0;
        mBuffer[i].Property = 0;
        mBuffer[i].Value1 = 0;
        mBuffer[i].Value2 = 0;
        mBuffer[i].Atk = 0;
        mBuffer[i].Heal = 0;
        mBuffer[i].Clear = 0;
        mBuffer[i].TempValue = 0;
      }
    }
  }

  /// <summary>
  /// Counts down CD for occupied slots and removes a buff when its CD reaches zero. A buff added
  /// with CD 3 goes after three calls, while one added with CD 0 is never counted down and stays
  /// until removed another way.
  /// </summary>
  public void DoBufferRound()
  {
    for ( int i = 0; i < MAXBUFFERNUM; i++ )
    {
      if ( mBuffer[i].ID == 0 ) { continue; }

      if ( mBuffer[i].CD == 0 ) { continue; }

      if ( mBuffer[i].BufferID == 0 ) { continue; }
      mBuffer[i].CD--;

      if( mBuffer[i].CD == 0 )
      {
        // RemoveBuffer works by skill ID, so this also clears any other slot from the same skill.
        RemoveBuffer( mBuffer[i].ID );
      }
    }
  }

  /// <summary>
  /// Each slot needs both a skill record and a buff record, and only buff records with ID 1 act
  /// here. The pet at slot Index hits every enemy whose mBufferAntiCD is not running, with Atk
  /// scaled by Value1 percent. Hit numbers, an effect and a shake are then shown on each surviving
  /// enemy before the HP bars move.
  /// </summary>
  IEnumerator DoBufferDmg()
  {
    for ( int i = 0; i < MAXBUFFERNUM; i++ )
    {
      rPetSkillType aData = GLoadFileMgr.pPetSkillFile.GetRecordByID( mBuffer[i].ID );
      if ( aData == null ) { continue; }
      rSkillBuffType aSkillBuff = GLoadFileMgr.pSkillBuffFile.GetRecordByID( mBuffer[i].BufferID );
      if ( aSkillBuff == null ) { continue; }

      if ( aSkillBuff.ID == 1 )
      {
        StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( 61, false ) );
        // Value1 is a percentage: Atk 200 with Value1 150 gives 300.
        int aAtk = Mathf.RoundToInt( mBuffer[i].Atk * (mBuffer[i].Value1 / 100f) );

        mPetBtn[mBuffer[i].Index].mAtkData.AllAtk = true;
        bool bAct = false;
        for ( int j = 0; j < mEnemyNum; j++ )
        {
          if ( mEnemy[j].mBufferAntiCD > 0 ) { continue; }
          mPetBtn[mBuffer[i].Index].AtkHum( aAtk, mEnemy[j], aSkillBuff.NoDef );
          bAct = true;
        }

        TAtkData aAtkData = mPetBtn[mBuffer[i].Index].mAtkData;
        for ( int j = 0; j < mEnemyNum; j++ )
        {
          if ( mEnemy[j].mNewHp == 0f ) { continue; }
          if ( mEnemy[j].mBufferAntiCD > 0 ) { continue; }
          // Enemy transforms are read in reverse order (mEnemyNum - 1 - j) while the hit data uses
          // j, and the x of the resulting position is negated.
          Vector3 aDest = mPetBtn[mBuffer[i].Index].transform.localPosition +
          mEnemy[mEnemyNum - 1 - j].transform.localPosition +
          mEnemyGroup.transform.localPosition + new Vector3( 0f, 0f, -10f );

          aDest = new Vector3( -aDest.x, aDest.y, aDest.z );
          GameObject aPositionEffect = Instantiate( mPositionEffect ) as GameObject;
          aPositionEffect.transform.parent = mEnemy[mEnemyNum - 1 - j].transform;
          aPositionEffect.transform.localPosition = new Vector3( 0f, 0f, -10f );
          aPositionEffect.transform.localScale = Vector3.zero;
          aPositionEffect.SetActive( true );

          StartCoroutine( mPetBtn[mBuffer[i].Index].mEmenyHit[j].PlayHitNum(
            aDest, aDest, aAtkData.AtkBefore[j], aAtkData.AtkAfter[j], aAtkData.Relation[j], 0.3f
          ) );
          iTween.ShakePosition(
            Self.mEnemy[mEnemyNum - 1 - j].m2DPos.FindChild( "EnemyPic" ).gameObject,
            iTween.Hash( "islocal", true, "x", 5f, "time", 1f, "delay", 0.5f )
          );
        }
        
        // Both waits apply only when at least one enemy was hit.
        if ( bAct ) { yield return new WaitForSeconds( 0.5f ); }

        for ( int j = 0; j < mEnemyNum; j++ )
        {
          if ( mEnemy[j].mNewHp == 0f ) { continue; }
          if ( mEnemy[j].mBufferAntiCD > 0 ) { continue; }
          StartCoroutine( mEnemy[j].MoveBlood() );
        }
        if ( bAct ) { yield return new WaitForSeconds( 1f ); }
      }
    }
    yield break;
  }

  /// <summary>
  /// Cuts attack for BufferID 2. A Property of 6 matches regardless of iElement; otherwise the
  /// element must appear in ExcelElementTable and equal Property minus one. The first match
  /// decides: iAtk 200 with Value1 25 returns 150. With no match the attack comes back unchanged.
  /// </summary>
  public int DoBufferDelAtk( int iAtk, PuzzleConst.eElement iElement )
  {
    for ( int i = 0; i < MAXBUFFERNUM; i++ )
    {
      if ( mBuffer[i].BufferID == 2 )
      {
        for ( int j = 0; j < PuzzleConst.ExcelElementTable.Length; j++ )
        {
          if ( mBuffer[i].Property == 6 )
          {
            return iAtk - Mathf.RoundToInt( iAtk * (mBuffer[i].Value1 / 100f) );
          }

          if ( PuzzleConst.ExcelElementTable[j] == (byte)iElement )
          {
            if ( PuzzleConst.ExcelElementTable[j] == mBuffer[i].Property - 1 )
            {
              return iAtk - Mathf.RoundToInt( iAtk * (mBuffer[i].Value1 / 100f) );
            }
          }
        }
      }
    }
    return iAtk;
  }

  /// <summary>
  /// Returns the BufferID 3 bonus as a fraction, for example 0.3 for Value1 30, or 0 when none
  /// matches. The element is compared to Property directly here, and Property 6 again matches any
  /// element.
  /// </summary>
  public float DoBufferAddAtk( PuzzleConst.eElement iElement )
  {
    for ( int i = 0; i < MAXBUFFERNUM; i++ )
    {
      if ( mBuffer[i].BufferID == 3 )
      {
        for ( int j = 0; j < PuzzleConst.ExcelElementTable.Length; j++ )
        {
          if ( mBuffer[i].Property == 6 )
          {
            return mBuffer[i].Value1 / 100f;
          }

          if ( PuzzleConst.ExcelElementTable[j] == (byte)iElement && PuzzleConst.ExcelElementTable[j] == mBuffer[i].Property )
          {
            return mBuffer[i].Value1 / 100f;
          }
        }
      }
    }
    return 0;
  }

  /// <summary>
  /// True when any slot holds BufferID 4.
  /// </summary>
  public bool DoBufferAllAtk()
  {
    for ( int i = 0; i < MAXBUFFERNUM; i++ )
    {
      if ( mBuffer[i].BufferID == 4 )
      {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Cuts enemy iIdx's defence for BufferID 5 unless that enemy's mBufferAntiCD is running. Only
  /// the first such slot counts: iDef 80 with Value1 25 gives 60.
  /// </summary>
  public int DoBufferDelDef( int iIdx, int iDef )
  {
    for ( int i = 0; i < MAXBUFFERNUM; i++ )
    {
      if ( mBuffer[i].BufferID == 5 )
      {
        if ( mEnemy[iIdx].mBufferAntiCD > 0 )
        {
          return iDef;
        }
        return iDef - Mathf.RoundToInt( iDef * ( mBuffer[i].Value1 / 100f ) );
      }
    }
    return iDef; 
  }
}
