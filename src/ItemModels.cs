//道具数据结构
public class ItemModels : ModelsBase
{
}
