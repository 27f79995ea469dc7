namespace JALLELIX.Api
{
}
