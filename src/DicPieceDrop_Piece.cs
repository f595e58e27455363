/*
 * Loads piece-drop rows once into the public static dicData keyed by index, tagging each as a
 * PieceDrop_Piece item holding a stage level and a piece constant.
 */
using System.Collections.Generic;

public class DicPieceDrop_Piece
{
    public static InfoPieceDrop_Piece Data(int index)
    {
        return dicData[index];
    }

    public static void Ready(string path)
    {
        if (dicData != null) return;
        dicData = new Dictionary<int, InfoPieceDrop_Piece>();
        DicParser dp = DicParser.Read(path);
        InfoPieceDrop_Piece info = null;
        while (dp.Next())
        {
            info = new InfoPieceDrop_Piece();
            info.index = dp.GetInt("index");
            info.type = EItemType.PieceDrop_Piece;
            info.stageLevel = dp.GetInt("stage_level");
            info.constantPiece01 = dp.GetInt("constant_piece_1");

            // Keyed by index, not stage_level, so lookups go through the row index and a repeated
            // index makes Add throw.
            dicData.Add(info.index, info);
        }
    }

    public static Dictionary<int, InfoPieceDrop_Piece> dicData = null;
}

public class InfoPieceDrop_Piece : InfoBase
{
    public int stageLevel;
    public int constantPiece01;
}
