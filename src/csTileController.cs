using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle field: TILECNT_X columns by TILECNT_Y rows, stored row by row (index = y * TILECNT_X + x).
/// Columns 0-4 are where heroes stand; monsters enter from the right and walk left to the castle.
/// Tiles are built in code, one row object per row (mTileBaseObjectContainer) holding its tiles.
/// </summary>
public class csTileController : MonoBehaviour
{
	public const int HERO_AREA_COLUMN_COUNT = 5;
	const int START_ENABLE_COLUMN_COUNT = 4;

	public List<GameObject> mTileBaseObjectContainer = new List<GameObject>();
	List<csTile> mTileContainer = new List<csTile>();

	public float mFieldLeftX = -6f;
	public float mFieldTopY = 1.8f;

	void Awake()
	{
		if (mTileContainer.Count == 0)
		{
			CreateTiles();
		}
	}

	void CreateTiles()
	{
		for (int y = 0; y < csStaticValue.TILECNT_Y; ++y)
		{
			GameObject rowObject = new GameObject("TileRow_" + y);
			rowObject.transform.SetParent(transform, false);
			rowObject.transform.position = new Vector3(GetColumnX(csStaticValue.TILECNT_X / 2), GetRowY(y), 0f);
			mTileBaseObjectContainer.Add(rowObject);
		}
		for (int y = 0; y < csStaticValue.TILECNT_Y; ++y)
		{
			for (int x = 0; x < csStaticValue.TILECNT_X; ++x)
			{
				GameObject tileObject = new GameObject(string.Format("Tile_{0}_{1}", x, y));
				tileObject.transform.SetParent(mTileBaseObjectContainer[y].transform, false);
				csTile tile = tileObject.AddComponent<csTile>();
				tile.mTransform = tileObject.transform;
				tile.mTransform.position = new Vector3(GetColumnX(x), GetRowY(y), 0f);
				tile.mSpriteRenderer = tileObject.AddComponent<UnityEngine.UI.Image>();
				// Projectiles find the tile under them by a raycast onto the tiles' "MAP" colliders.
				tileObject.tag = "MAP";
				tileObject.AddComponent<BoxCollider>().size = new Vector3(csStaticValue.TILESIZE_X, csStaticValue.TILESIZE_Y, 1f);
				tile.SetIndex(y * csStaticValue.TILECNT_X + x);
				// Hero columns start partly open; ADD_TILE rewards open the rest. The monster side is walkable.
				bool isHeroArea = x < HERO_AREA_COLUMN_COUNT;
				tile.SetTileEnable(isHeroArea && x < START_ENABLE_COLUMN_COUNT);
				tile.SetTileMoveState(isHeroArea ? x < START_ENABLE_COLUMN_COUNT : true);
				mTileContainer.Add(tile);
			}
		}
	}

	public float GetColumnX(int _x)
	{
		return mFieldLeftX + (_x + 0.5f) * csStaticValue.TILESIZE_X;
	}

	public float GetRowY(int _y)
	{
		return mFieldTopY - _y * csStaticValue.TILESIZE_Y;
	}

	/// <summary>The castle wall: monsters stop here and hit the castle.</summary>
	public float GetCastleLineX()
	{
		return mFieldLeftX;
	}

	public List<csTile> GetTileContainer()
	{
		return mTileContainer;
	}

	public csTile GetTile(int _index)
	{
		return (_index >= 0 && _index < mTileContainer.Count) ? mTileContainer[_index] : null;
	}

	public csTile GetTile(int _x, int _y)
	{
		if (_x < 0 || _y < 0 || _x >= csStaticValue.TILECNT_X || _y >= csStaticValue.TILECNT_Y)
		{
			return null;
		}
		return mTileContainer[_y * csStaticValue.TILECNT_X + _x];
	}

	/// <summary>The tile under a field position, or null outside the grid.</summary>
	public csTile GetTileAtPosition(Vector3 _position)
	{
		int x = Mathf.FloorToInt((_position.x - mFieldLeftX) / csStaticValue.TILESIZE_X);
		int y = Mathf.RoundToInt((mFieldTopY - _position.y) / csStaticValue.TILESIZE_Y);
		return GetTile(x, y);
	}

	public int GetRowAtPosition(Vector3 _position)
	{
		return Mathf.Clamp(Mathf.RoundToInt((mFieldTopY - _position.y) / csStaticValue.TILESIZE_Y), 0, csStaticValue.TILECNT_Y - 1);
	}

	/// <summary>
	/// A spell card's square of side _range (as in Initializing_Spell_Card Range) around _tile:
	/// 3 gives the 3x3 block centred on it, 2 the 2x2 block to its right and below.
	/// </summary>
	public List<csTile> GetRangeTile(csTile _tile, string _range)
	{
		int size = 1;
		int.TryParse(_range, out size);
		size = Mathf.Max(1, size);
		int x0 = _tile.GetIndex() % csStaticValue.TILECNT_X;
		int y0 = _tile.GetIndex() / csStaticValue.TILECNT_X;
		List<csTile> result = new List<csTile>();
		for (int dy = -(size - 1) / 2; dy <= size / 2; ++dy)
		{
			for (int dx = -(size - 1) / 2; dx <= size / 2; ++dx)
			{
				csTile tile = GetTile(x0 + dx, y0 + dy);
				if (tile != null)
				{
					result.Add(tile);
				}
			}
		}
		return result;
	}

	/// <summary>Every tile within _range steps (in x and y) of any of _tiles, those tiles included.</summary>
	public List<csTile> GetAroundTiles(List<csTile> _tiles, int _range)
	{
		List<csTile> result = new List<csTile>();
		foreach (csTile tile in mTileContainer)
		{
			foreach (csTile center in _tiles)
			{
				if (center == null)
				{
					continue;
				}
				int dx = Mathf.Abs(tile.GetIndex() % csStaticValue.TILECNT_X - center.GetIndex() % csStaticValue.TILECNT_X);
				int dy = Mathf.Abs(tile.GetIndex() / csStaticValue.TILECNT_X - center.GetIndex() / csStaticValue.TILECNT_X);
				if (dx <= _range && dy <= _range)
				{
					result.Add(tile);
					break;
				}
			}
		}
		return result;
	}

	/// <summary>The characters of the given identity mask (1 team, 2 enemy, 4 summoned) on the tiles, each once.</summary>
	public List<csCharacterBase> GetCharacterList(List<csTile> _tiles, int _characterIdentity)
	{
		List<csCharacterBase> result = new List<csCharacterBase>();
		foreach (csTile tile in _tiles)
		{
			foreach (csCharacterBase character in tile.GetCharacterList(_characterIdentity))
			{
				if (character.mIsAlive && !result.Contains(character))
				{
					result.Add(character);
				}
			}
		}
		return result;
	}

	public List<csTile> GetDisableTileList()
	{
		return mTileContainer.FindAll(_tile => _tile.GetIndex() % csStaticValue.TILECNT_X < HERO_AREA_COLUMN_COUNT && !_tile.IsEnableTile());
	}

	/// <summary>Opens the first closed hero tile, column by column. Returns false when all are open.</summary>
	public bool AddNewEnableTile()
	{
		for (int x = 0; x < HERO_AREA_COLUMN_COUNT; ++x)
		{
			for (int y = 0; y < csStaticValue.TILECNT_Y; ++y)
			{
				csTile tile = GetTile(x, y);
				if (!tile.IsEnableTile())
				{
					tile.SetTileEnable(true);
					tile.SetTileMoveState(true);
					return true;
				}
			}
		}
		return false;
	}

	public int GetEnableTileCount()
	{
		return mTileContainer.FindAll(_tile => _tile.IsEnableTile()).Count;
	}

	/// <summary>Where a monster of _sizeY rows enters on row _row: right of the field, as csTutorialController_PlayGame spawns.</summary>
	public Vector3 GetMonsterSpawnPosition(int _row, int _sizeY)
	{
		Vector3 position = Vector3.zero;
		int count = 0;
		for (int i = 0; i < _sizeY && _row + i < mTileBaseObjectContainer.Count; ++i)
		{
			position += mTileBaseObjectContainer[_row + i].transform.position;
			++count;
		}
		position /= Mathf.Max(1, count);
		position.x += 11f;
		position.z = 0f;
		return position;
	}
}
