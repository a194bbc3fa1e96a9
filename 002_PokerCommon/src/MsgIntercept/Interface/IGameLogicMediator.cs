namespace PokerCommon.MsgIntercept.Interface
{
    /**
     * 消息中介
     * 
     * 作用：解耦
     * 
     * 解决问题：解决GameLogiComand内部的前后顺序依赖问题
     * 
     * 怎么做的：内部执行顺序依赖，在这个类中体现，
     * 我们规定GameLogiComand不得相互持有，但需要前者
     * 依赖后面的GameLogiComand的执行情况，怎么办呢？
     * 
     * 这时就需要使用到GameLogiComand中介了，
     * 一般的，通过一个方法来打破这种相互依赖的局面，
     * 但它可以更加灵活一些
     * 
     * 我们通过IMsgDispatcher中介的EnqueParallelProcessor函数
     * 可以加入IGameLogicCommand同等级的IGameLogicCommand，
     * 通过使用这个函数，可以解决一些需求，它是一个队列，
     * 可以先进先出，将IGameLogicCommand加入这个队列后，
     * 与之交互的IGameLogicCommand可以 直接取到第一个
     * 加入 的IGameLogicCommand的引用，进行直接交互， 
     * 当然在进行交互的过程中，要保证IGameLogicCommand状态的完整性
     * 
     * 除此之外，它还可以：限定一个消息，交由一个IGameLogicCommand处理，
     * 三种途径：
     * 
     * 1·采取与下面的方法2同样的方式
     * 
     * 2·通过IMsgDispatcher中介的GameLogicTemplateMethod回调函数限定，
     * 回调函数的参数顺序的第5位为一个数组（uint[]），里面规定了那些消息
     * 交给当前的IGameLogicCommand处理，相应的，必须在加入队列前
     * 加	此回调函数的声明
     * 
     * 3·通过继承IGameLogicMediator并实现，IGameLogicCommand的HandleNetMsg，
     * HandlelnsideMsg两个虚函数，在HandleNetMsg虚函数规定消息的处理者是谁,
     * 也需要在加入IGameLogicCommand队列前，做相应的
     * */
    public interface IGameLogicMediator
    {
        /// <summary>
        /// Same signature as IGameLogicCommand, so a mediator can decide which command handles each
        /// message.
        /// </summary>
        void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey);

        void HandleInsideMsg(string strMsgType, object msgContent);

        void UpdateFiftyMs();
    }
}
