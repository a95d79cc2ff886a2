namespace Garvovo
{
}
