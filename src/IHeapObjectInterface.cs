/// <summary>
/// HeapObjectPool 里对象的回调：OnInit 创建时一次，OnPop 取出时，OnPush 放回时
/// </summary>
public interface IHeapObjectInterface
{
    void OnInit();
    void OnPop();
    void OnPush();
}
