/// <summary>
/// Contracts for building from a game object and a BigInteger coin amount, and for saving to a
/// path.
/// </summary>
public interface I_Creator
{
    void FactoryMethod(UnityEngine.GameObject obj , System.Numerics.BigInteger  coin);
}

public interface ISaveWay{

    /// <summary>
    /// 保存游戏
    /// </summary>
    void Save(string Path);
 

}
