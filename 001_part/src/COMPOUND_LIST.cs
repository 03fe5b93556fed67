/// <summary>
/// Numbers eight members 0 to 7 by position; the four ia_ members take 3 to 6.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum COMPOUND_LIST
{
	i_Id,
	i_CompoundPet,
	i_MaterialPet,
	ia_MaterialPetPiece,
	ia_PetPieceCount,
	ia_MaterialAwakeningStone,
	ia_AwakeningStoneCount,
	i_CompoundGoldNeeds,
}
