namespace MeldeVex.Core.IO
{
}
